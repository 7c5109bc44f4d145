// Stand-in for Data Bind for Unity (Slash.Unity.DataBind.Core.Presentation): ContextHolder, written for this project.
using UnityEngine;

namespace Slash.Unity.DataBind.Core.Presentation
{
    /// <summary>Holds the data context of a view; setting a new context starts it (its Init runs),
    /// and the view shown or hidden shows or hides it (OnShow/OnHide).</summary>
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
                    if (isActiveAndEnabled)
                    {
                        dataContext.OnShow();
                    }
                }
            }
        }

        void OnEnable()
        {
            Slash.Unity.DataBind.Core.Data.Context dataContext = context as Slash.Unity.DataBind.Core.Data.Context;
            if (dataContext != null)
            {
                dataContext.OnShow();
            }
        }

        void OnDisable()
        {
            Slash.Unity.DataBind.Core.Data.Context dataContext = context as Slash.Unity.DataBind.Core.Data.Context;
            if (dataContext != null)
            {
                dataContext.OnHide();
            }
        }
    }
}
