/*
 * Sphere trigger that starts the absorb animation toward this transform on any prop whose
 * Item-tagged collider enters. Magnet changes the pickup reach by setting the sphere radius.
 */
using UnityEngine;

namespace SolbeTro
{
    public class MagnetCheck : MonoBehaviour
    {
        public static MagnetCheck Instance;

        SphereCollider magnetCollider;

        void Awake()
        {
            Instance = this;
            magnetCollider = GetComponent<SphereCollider>();
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Item"))
            {
                PropsBase props;
                // Only the collider's direct parent is searched for PropsBase, so the collider
                // must sit one level below the prop component.
                if ((props = col.transform.parent.GetComponent<PropsBase>()) != null)
                {
                    props.UseAbsorbAnim(transform);
                }
            }
        }

        public enum MagnetColliderType
        {
            Large,
            Middle,
            Small,
            None
        }
        /// <summary>
        /// Radii are Large 3, Middle 1 and Small 0.45. None shrinks the sphere to 0.01 rather than
        /// disabling the collider, so only props almost at its centre are caught.
        /// </summary>
        public void Magnet(MagnetColliderType type)
        {
            switch (type)
            {
                case MagnetColliderType.Large:
                    magnetCollider.radius = 3;
                    break;
                case MagnetColliderType.Middle:
                    magnetCollider.radius = 1;
                    break;
                case MagnetColliderType.Small:
                    magnetCollider.radius = 0.45f;
                    break;
                case MagnetColliderType.None:
                    magnetCollider.radius = 0.01f;
                    break;
            }
        }
    }
}
