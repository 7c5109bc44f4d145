// Stand-in for Data Bind for Unity (Slash.Unity.DataBind.Core.Presentation): ContextHolder, written for this project.
using UnityEngine;
using DataContext = Slash.Unity.DataBind.Core.Data.Context;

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
                DataContext dataContext = value as DataContext;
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
            DataContext dataContext = context as DataContext;
            if (dataContext != null)
            {
                dataContext.OnShow();
            }
        }

        void OnDisable()
        {
            DataContext dataContext = context as DataContext;
            if (dataContext != null)
            {
                dataContext.OnHide();
            }
        }
    }
}
