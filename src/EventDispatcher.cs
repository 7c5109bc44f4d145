/*
 * Keeps one multicast delegate per event name. Adding a listener combines callbacks, removing
 * strips one and drops the key once none remain, and Dispatch invokes the combined delegate
 * synchronously.
 */
using System.Collections.Generic;

/// <summary>
/// 事件分发：按事件名登记监听，Dispatch 把数据交给该事件的每个监听
/// </summary>
public class EventDispatcher : IEventDispatcher
{
    private Dictionary<string, EventDispatcherDelegate> listeners = new Dictionary<string, EventDispatcherDelegate>();

    public void AddListener(string evtName, EventDispatcherDelegate callback)
    {
        EventDispatcherDelegate current;
        // A missing key leaves current null, and null plus callback is just callback. Adding the
        // same callback twice makes it run twice per dispatch.
        listeners.TryGetValue(evtName, out current);
        listeners[evtName] = current + callback;
    }

    public void RemoveListener(string evtName, EventDispatcherDelegate callback)
    {
        EventDispatcherDelegate current;
        if (listeners.TryGetValue(evtName, out current))
        {
            current -= callback;
            if (current == null)
            {
                listeners.Remove(evtName);
            }
            else
            {
                listeners[evtName] = current;
            }
        }
    }

    public void Dispatch(string evtName, object evt)
    {
        EventDispatcherDelegate current;
        if (listeners.TryGetValue(evtName, out current))
        {
            // Delegates are immutable, so listeners added or removed during this call do not
            // change it. A listener that throws stops the rest of the chain.
            current(evt);
        }
    }
}
