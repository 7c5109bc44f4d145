/*
 * Shows and hides a particle effect under each transform in EffectTran, creating one instance per
 * transform on the first show and reusing it afterwards by finding the child with the prefab's
 * name. Awake makes sure the Animator on this object or a child carries its own copy of this
 * component with the same prefab and list, so AnimStateToBindEffect can find it there and hide the
 * effects. Disabling hides all effects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    public class AnimBindEffect : MonoBehaviour
    {

        public GameObject Effect;
        public List<Transform> EffectTran;

        void Awake()
        {
            var ani = this.gameObject.GetComponentInChildren<Animator>();
            if (ani == null)
            {
                return;
            }
            // If the Animator sits on this same object, this lookup finds this component itself
            // and nothing is added.
            var existing = ani.GetComponent<AnimBindEffect>();
            if (existing == null)
            {
                var copy = ani.gameObject.AddComponent<AnimBindEffect>();
                copy.Effect = Effect;
                // The list is assigned by reference, so both components share one list.
                copy.EffectTran = EffectTran;
            }
        }

        void Start()
        {

        }


        public void ShowAnimEffect()
        {
            for (int i = 0; i < EffectTran.Count; i++)
            {
                var tran = EffectTran[i];
                if (tran == null)
                {
                    return;
                }
                tran.gameObject.SetActive(true);
                var effect = tran.FindChild(Effect.name);
                if (effect == null)
                {
                    var effectobj = GameObject.Instantiate(Effect);
                    effectobj.name = Effect.name;
                    effectobj.transform.SetParent(tran, false);
                    effectobj.transform.SetLayerRecursive(20);
                    effect = effectobj.transform;
                }

                effect.gameObject.SetActive(true);
                effect.GetComponent<ParticleSystem>().Play();
            }
        }
        public void HideAnimEffect()
        {
            for (int i = 0; i < EffectTran.Count; i++)
            {
                if (EffectTran[i] == null)
                {
                    return;
                }
                var effect = EffectTran[i].FindChild(Effect.name);
                if (effect != null)
                {
                    effect.gameObject.SetActive(false);
                }
            }
        }

        void OnDisable()
        {
            HideAnimEffect();
        }
    }
}
