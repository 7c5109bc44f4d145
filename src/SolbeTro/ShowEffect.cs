/*
 * Flashes EffectObj for one second when the event dispatcher raises ShowEffect, or
 * ShowPartnerEffect with a matching partner id. Listeners are registered only while the component
 * is enabled, and each call pushes the hide back one second.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;

namespace SolbeTro
{
    public class ShowEffect : MonoBehaviour
    {
        public GameObject EffectObj;

        void Awake()
        {

        }

        void Start()
        {

        }

        void OnEnable()
        {
            Singleton<EventDispatcher>.Instance.AddListener("ShowEffect", ShowOneEffect);
            Singleton<EventDispatcher>.Instance.AddListener("ShowPartnerEffect", ShowPartnerEffect);
        }
        void OnDisable()
        {
            Singleton<EventDispatcher>.Instance.RemoveListener("ShowEffect", ShowOneEffect);
            Singleton<EventDispatcher>.Instance.RemoveListener("ShowPartnerEffect", ShowPartnerEffect);
        }

        void ShowOneEffect(object id)
        {
            if(EffectObj.activeSelf == true)
            {
                EffectObj.SetActive(false);
            }

            EffectObj.SetActive(true);
            // Each call replaces the pending hide, so the effect stays one second after the last.
            CancelInvoke("HideEffect");
            Invoke("HideEffect", 1f);
        }

        void ShowPartnerEffect(object id)
        {
            var current = gameObject.GetComponent<ContextHolder>();
            if(current)
            {
                if(current.Context != null)
                {
                    // The ids are compared as strings, so an id of 7 matches a payload of 7 or
                    // "7". With no ContextHolder, or no context on it, every payload matches.
                    var context = current.Context as PartnerItemContext;
                    if (context.Id.ToString() != id.ToString())
                    {
                        return;
                    }
                }
            }
            

            // Turning the object off first lets an effect that is already showing restart, because
            // its components' OnEnable runs again.
            if (EffectObj.activeSelf == true)
            {
                EffectObj.SetActive(false);
            }

            EffectObj.SetActive(true);
            CancelInvoke("HideEffect");
            Invoke("HideEffect", 1f);
        }

        void HideEffect()
        {
            EffectObj.SetActive(false);
        }
    }
}
