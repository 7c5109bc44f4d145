/*
 * Keeps the special space items currently inside the enlarge range, fed by EnlargeSpaceColCheck
 * triggers; AnimatorManager.Attack inspects the list and AttackSSItem hits every entry.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolbeTro
{
    public class EnlargeSpaceCheck : MonoBehaviour
    {
        public static EnlargeSpaceCheck Instance = null;

        /// <summary>
        /// Holds each item at most once, because adding and removing check membership first.
        /// </summary>
        public List<SpecialSpaceItem> ssiList = new List<SpecialSpaceItem>();

        void Awake()
        {
            Instance = this;
        }

        public void AddSSItemToKill(SpecialSpaceItem ssi)
        {
            if (!ssiList.Contains(ssi))
            {
                ssiList.Add(ssi);
            }
        }

        public void RemoveSSItemFromList(SpecialSpaceItem ssi)
        {
            if (ssiList.Contains(ssi))
            {
                ssiList.Remove(ssi);
            }
        }

        public void AttackSSItem()
        {
            // Walks from the end so the loop stays valid if an item removes itself from ssiList
            // during BeAttack.
            for (int i = ssiList.Count - 1; i >= 0; i--)
            {
                DealSSItem(ssiList[i]);
            }
        }

        private void DealSSItem(SpecialSpaceItem ssi)
        {
            ssi.BeAttack();
        }
    }
}
