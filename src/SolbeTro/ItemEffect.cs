/*
 * Pools effect instances by name under this object. PlayItemEffect reuses an inactive instance or
 * loads a new one, restarts its particles and schedules HideEffect. HideEffect then deactivates
 * the instance for reuse, or removes and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 在指定位置播放特效（Resources/Effect/特效名），time 秒后收起；收起的特效留着下次同名的复用。
    /// </summary>
    public class ItemEffect : MonoSingletonBase<ItemEffect>
    {
        /// <summary> time 为 0 时特效显示的时长 </summary>
        public float defaultTime = 1.5f;

        private Dictionary<string, List<GameObject>> effects = new Dictionary<string, List<GameObject>>();

        /// <summary>
        /// 播放特效；time 为显示时长（0 用 defaultTime）；recycle 为 false 时到时销毁而不留着复用
        /// </summary>
        public void PlayItemEffect(Vector3 pos, string effectName, float time, bool recycle = true)
        {
            List<GameObject> list;
            if (!effects.TryGetValue(effectName, out list))
            {
                list = new List<GameObject>();
                effects[effectName] = list;
            }
            // Only inactive instances are reused, so overlapping plays of one effect create extra
            // instances.
            GameObject effect = list.Find(e => e != null && !e.activeSelf);
            if (effect == null)
            {
                effect = Instantiate(Resources.Load<GameObject>("Effect/" + effectName));
                // The name is set to the key so HideEffect can find this instance's list.
                effect.name = effectName;
                effect.transform.SetParent(transform);
                list.Add(effect);
            }
            effect.transform.position = pos;
            effect.SetActive(true);
            foreach (ParticleSystem particle in effect.GetComponentsInChildren<ParticleSystem>())
            {
                // Particles are restarted on every play, reused instances included.
                particle.Play();
            }
            // A time of zero or less falls back to defaultTime.
            StartCoroutine(HideEffect(effect, time > 0 ? time : defaultTime, recycle));
        }

        IEnumerator HideEffect(GameObject effect, float time, bool recycle)
        {
            yield return new WaitForSeconds(time);
            if (recycle)
            {
                effect.SetActive(false);
            }
            else
            {
                // Removed from its list before destruction, so the list keeps no dead entries.
                effects[effect.name].Remove(effect);
                Destroy(effect);
            }
        }
    }
}
