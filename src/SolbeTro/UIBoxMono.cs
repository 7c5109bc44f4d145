/*
 * A base panel whose Show activates and Hide deactivates its GameObject. Show ignores its argument
 * here, which leaves it for overrides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class UIBoxMono : MonoBehaviour
    {
        public virtual void Show(object o = null)
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
