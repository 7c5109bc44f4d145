using UnityEngine;

namespace SolbeTro
{
    public class ShowBind : MonoBehaviour
    {

        public Transform BindTran;
        public GameObject BindObj;
        GameObject obj;

        void Awake()
        {
            
        }

        void OnEnable()
        {
            // The instance is created on the first enable and kept; later enables only reactivate
            // it.
            if(obj == null)
            {
                obj = GameObject.Instantiate(BindObj) as GameObject;
                obj.name = BindObj.name;
                // Passing false keeps the prefab's local position, rotation and scale relative to
                // BindTran.
                obj.transform.SetParent(BindTran, false);
                obj.transform.SetLayerRecursive(20);
            }

            obj.SetActive(true);
            BindTran.gameObject.SetActive(true);
        }

        /// <summary>
        /// The instance is only deactivated, never destroyed, so it is reused on the next enable.
        /// </summary>
        void OnDisable()
        {
            if(obj)
            {
                obj.SetActive(false);
            }
        }
    }
}
