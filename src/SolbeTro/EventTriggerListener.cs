/*
 * Wraps Unity's EventTrigger so code can attach click and press handlers that receive the source
 * GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SolbeTro
{
    /// <summary>
    /// 把指针事件转成带 GameObject 参数的回调
    /// </summary>
    public class EventTriggerListener : EventTrigger
    {
        public delegate void VoidDelegate(GameObject go);

        public VoidDelegate onClick;
        public VoidDelegate onDown;

        /// <summary>
        /// 取物体上的监听，没有则添加
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                // Adding only when absent keeps one listener per object, so handlers added through
                // separate Get calls share it.
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        /// <summary>
        /// Base is not called, so entries in EventTrigger's own trigger list do not fire here.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                onClick(gameObject);
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null)
            {
                onDown(gameObject);
            }
        }
    }
}
