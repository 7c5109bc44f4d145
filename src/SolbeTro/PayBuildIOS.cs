/*
 * Singleton component that gathers product information strings for the iOS payment build; its Init
 * override does no work.
 */
using System.Collections.Generic;
using UnityEngine;
namespace SolbeTro
{
    public class PayBuildIOS : MonoSingletonBase<PayBuildIOS>
    {
        private static HashSet<string> productIdArray = new HashSet<string>();

        private bool fristInit = false;
        private bool isRetryGetProduct = false;
        public List<string> productInfo = new List<string>();

        /// <summary>
        /// Appends each received string in arrival order; duplicates are kept because productInfo
        /// is a List.
        /// </summary>
        void GetProductIdFromIOS(string s)
        {
            productInfo.Add(s);
        }

        public override void Init()
        {
            
        }
    }
}
