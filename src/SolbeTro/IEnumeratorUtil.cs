/*
 * Runs one timed effect per component. A coroutine calls onStart, ticks while Time.time is before
 * endTime, then calls onEnd. The coroutine reads endTime every frame, so an append just pushes it
 * back.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 限时效果协程：开始时 onStart，每 interval 秒 onTick（0 为每帧），duration 秒后 onEnd
    /// </summary>
    public class IEnumeratorUtil : MonoBehaviour
    {
        private IEnumerator routine;
        private float endTime;

        /// <summary>
        /// isAppend 为真且效果还在进行时只把结束时间延后 duration；否则停掉进行中的（不调它的 onEnd）重新开始
        /// </summary>
        public void StartUtilCoroutine(float duration, float interval, Action onStart, Action onTick, Action onEnd, bool isAppend)
        {
            if (isAppend && routine != null)
            {
                // Extends from the current end, not from now: 2 seconds left plus 5 gives 7. The
                // new interval and callbacks are ignored.
                endTime += duration;
                return;
            }
            if (routine != null)
            {
                StopCoroutine(routine);
            }
            endTime = Time.time + duration;
            routine = Run(interval, onStart, onTick, onEnd);
            StartCoroutine(routine);
        }

        private IEnumerator Run(float interval, Action onStart, Action onTick, Action onEnd)
        {
            if (onStart != null)
            {
                onStart();
            }
            float nextTick = Time.time + interval;
            while (Time.time < endTime)
            {
                yield return null;
                // Example: duration 3 with interval 1 ticks near 1 and 2 seconds but not at 3.
                // Interval 0 ticks every frame.
                if (onTick != null && Time.time >= nextTick && Time.time < endTime)
                {
                    onTick();
                    nextTick += interval;
                }
            }
            // Cleared before onEnd, so onEnd may start a fresh effect.
            routine = null;
            if (onEnd != null)
            {
                onEnd();
            }
        }
    }
}
