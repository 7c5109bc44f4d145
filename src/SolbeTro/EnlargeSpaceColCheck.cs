/*
 * Trigger volume that adds a SpecialSpaceItem to the assigned EnlargeSpaceCheck when an
 * Item-tagged collider enters, and removes it on exit. The item is searched on the collider's
 * object and its ancestors; colliders without one are ignored.
 */
using UnityEngine;

namespace SolbeTro
{
    public class EnlargeSpaceColCheck : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before any trigger fires, since both handlers use it without a check.
        /// </summary>
        public EnlargeSpaceCheck check;

        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Item"))
            {
                SpecialSpaceItem ssi = null;
                if ((ssi = col.transform.GetComponentInParent<SpecialSpaceItem>()) != null)
                {
                    check.AddSSItemToKill(ssi);
                }
            }
        }

        void OnTriggerExit(Collider col)
        {
            if (col.CompareTag("Item"))
            {
                SpecialSpaceItem ssi = null;
                if ((ssi = col.transform.GetComponentInParent<SpecialSpaceItem>()) != null)
                {
                    check.RemoveSSItemFromList(ssi);
                }
            }
        }
    }
}
