/*
 * Keeps one instance of BindObj under BindTran, created on the first enable with BindObj's name
 * and layer 20. Every enable activates the instance together with BindTran. Disabling deactivates
 * only the instance and leaves BindTran active.
 */
using UnityEngine;

namespace SolbeTro
{
    public class ShowBind : MonoBehaviour
    {

        public Transform BindTran;
        public GameObject BindObj;
        GameObject bindInstance;

        void Awake()
        {
            
        }

        void OnEnable()
        {
            if(bindInstance == null)
            {
                bindInstance = GameObject.Instantiate(BindObj);
                bindInstance.name = BindObj.name;
                bindInstance.transform.SetParent(BindTran, false);
                bindInstance.transform.SetLayerRecursive(20);
            }

            bindInstance.SetActive(true);
            BindTran.gameObject.SetActive(true);
        }

        void OnDisable()
        {
            if(bindInstance)
            {
                bindInstance.SetActive(false);
            }
        }
    }
}
