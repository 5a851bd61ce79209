/*
 * Dispatches events by EventDefine type: each type maps to a list of callbacks, AddListener and
 * RemoveListener edit that list, and PushNotification passes the event's param to every callback
 * registered for its type, in the order they were added.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 消息
/// </summary>
public class NotifyEvent
{
    public EventDefine type;
    public object param;

    public NotifyEvent(EventDefine type, object param)
    {
        this.type = type;
        this.param = param;
    }
}

/// <summary>
/// 消息中心
/// </summary>
public class NotifacitionCenter
{
    private Dictionary<EventDefine, List<Action<object>>> listeners = new Dictionary<EventDefine, List<Action<object>>>();

    public void AddListener(EventDefine type, Action<object> listener)
    {
        if (!listeners.ContainsKey(type))
        {
            listeners[type] = new List<Action<object>>();
        }
        listeners[type].Add(listener);
    }

    public void RemoveListener(EventDefine type, Action<object> listener)
    {
        if (listeners.ContainsKey(type))
        {
            listeners[type].Remove(listener);
        }
    }

    /// <summary>
    /// 把消息参数发给该消息的所有监听者
    /// </summary>
    public void PushNotification(NotifyEvent e)
    {
        if (listeners.ContainsKey(e.type))
        {
            // A copy is walked so that a listener can add or remove listeners during dispatch; one
            // removed mid-dispatch is still called for this event.
            foreach (var listener in listeners[e.type].ToArray())
            {
                listener(e.param);
            }
        }
    }
}
