// Stand-in for Data Bind for Unity (Slash.Unity.DataBind.Core.Presentation): ContextHolder, written for this project.
using UnityEngine;

namespace Slash.Unity.DataBind.Core.Presentation
{
    /// <summary>Holds the data context of a view; setting a new context starts it (its Init runs).</summary>
    public class ContextHolder : MonoBehaviour
    {
        object context;

        public object Context
        {
            get { return context; }
            set
            {
                if (ReferenceEquals(context, value))
                {
                    return;
                }
                context = value;
                Slash.Unity.DataBind.Core.Data.Context dataContext = value as Slash.Unity.DataBind.Core.Data.Context;
                if (dataContext != null)
                {
                    dataContext.Init();
                }
            }
        }
    }
}
