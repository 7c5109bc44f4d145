/*
 * Extends ItemBase so that picking an item up despawns it, and adds a magnet pull. UseAbsorbAnim
 * starts the AbsorbIE coroutine, which speeds the item toward the target on each unpaused frame
 * and calls GetItem on arrival. GetItem clears the absorbing flag and stops the pull by name.
 */
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 可吃的道具：被吃到后消失，磁铁范围内会被吸向角色，到达时被吃到
    /// </summary>
    public class PropsBase : ItemBase
    {
        /// <summary> 被吸时的初速度，每秒再加 absorbAcceleration </summary>
        public float absorbSpeed = 8f;
        public float absorbAcceleration = 20f;

        private bool isAbsorbing;
        private Transform absorbTarget;

        public override void Init()
        {
            base.Init();
            // Cleared on Init, so an item reinitialised after an interrupted pull can be pulled
            // again.
            isAbsorbing = false;
        }

        public override void GetItem()
        {
            base.GetItem();
            isAbsorbing = false;
            // The string form stops a coroutine started under the same name in UseAbsorbAnim.
            StopCoroutine("AbsorbIE");
            Despawn();
        }

        /// <summary>
        /// 飞向 target（磁铁），暂停时停下，到达 0.2 以内时被吃到。已在被吸的不重复开始。
        /// </summary>
        public void UseAbsorbAnim(Transform target)
        {
            // StartCoroutine needs an active object, so inactive items are skipped.
            if (isAbsorbing || !gameObject.activeInHierarchy)
            {
                return;
            }
            isAbsorbing = true;
            absorbTarget = target;
            StartCoroutine("AbsorbIE");
        }

        IEnumerator AbsorbIE()
        {
            float speed = absorbSpeed;
            while (true)
            {
                if (!GameInfo.Instance.IsPause)
                {
                    speed += absorbAcceleration * Time.deltaTime;
                    Vector3 delta = absorbTarget.position - transform.position;
                    float step = speed * Time.deltaTime;
                    // Snaps when this frame's step would bring the item within 0.2. For example,
                    // speed 8, acceleration 20 and deltaTime 0.02 give speed 8.4 and step 0.168,
                    // so the item snaps from 0.368 or closer.
                    if (delta.magnitude <= step + 0.2f)
                    {
                        transform.position = absorbTarget.position;
                        break;
                    }
                    // Moves along the unit direction; the snap check above keeps delta nonzero
                    // here.
                    transform.position += delta / delta.magnitude * step;
                }
                yield return null;
            }
            GetItem();
        }
    }
}
