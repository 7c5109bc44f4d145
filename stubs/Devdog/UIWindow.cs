// Stand-in for Inventory Pro (Devdog.InventorySystem.UI): UIWindow, a window that shows and hides its GameObject, written for this project.
using UnityEngine;

namespace Devdog.InventorySystem.UI
{
    public class UIWindow : MonoBehaviour
    {
        /// <summary>True while the window's GameObject is active.</summary>
        public bool isVisible
        {
            get { return gameObject.activeSelf; }
        }

        public virtual void Show()
        {
            CancelInvoke("DoHide");
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            CancelInvoke("DoHide");
            gameObject.SetActive(false);
        }

        /// <summary>Hides the window after waitTime seconds of the engine clock.</summary>
        public virtual void Hide(float waitTime)
        {
            CancelInvoke("DoHide");
            Invoke("DoHide", waitTime);
        }

        void DoHide()
        {
            gameObject.SetActive(false);
        }
    }
}
