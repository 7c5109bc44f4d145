/*
 * Each LateUpdate places the camera at the target plus a fixed offset, or holds a stored base
 * position when there is no target. While a shake is active it adds random x/y jitter.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 跟随角色的相机，可以震动
    /// </summary>
    public class CameraFollow : MonoSingletonBase<CameraFollow>
    {
        public static CameraFollow instace
        {
            get { return Instance; }
        }

        /// <summary> 跟随目标，为空时不跟随 </summary>
        public Transform target;
        public Vector3 offset = new Vector3(3, 2, -10);
        /// <summary> 每次震动的时长 </summary>
        public float shakeTime = 0.2f;

        private Vector3 basePos;
        private float shakeAmount;
        private float shakeLeft;
        private bool isShaking;

        /// <summary> 在 shakeTime 内以 amount 的幅度随机偏移，结束后回到原位 </summary>
        public void Shake(float amount)
        {
            // Without a target, the current position becomes the rest point. It is captured only
            // when not already shaking, so overlapping shakes do not bake jitter into it.
            if (!isShaking && target == null)
            {
                basePos = transform.position;
            }
            shakeAmount = amount;
            // A new shake restarts the full duration and replaces the amplitude.
            shakeLeft = shakeTime;
            isShaking = true;
        }

        /// <summary>
        /// Running after all Update calls means the camera uses the target's final position for the
        /// frame.
        /// </summary>
        void LateUpdate()
        {
            if (target == null && !isShaking)
            {
                return;
            }
            if (target != null)
            {
                basePos = target.position + offset;
            }
            Vector3 pos = basePos;
            if (isShaking)
            {
                shakeLeft -= Time.deltaTime;
                // On the frame the timer runs out, no jitter is applied and the camera snaps back
                // to basePos.
                isShaking = shakeLeft > 0;
                if (isShaking)
                {
                    pos += new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
                }
            }
            transform.position = pos;
        }
    }
}
