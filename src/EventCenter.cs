using System;
using System.Collections.Generic;

/// <summary>
/// 事件中心：按事件类型添加、移除监听和广播
/// </summary>
public static class EventCenter
{
    private static Dictionary<EventType, Delegate> m_EventTable = new Dictionary<EventType, Delegate>();

    public static void AddListener(EventType eventType, CallBack callBack)
    {
        OnListenerAdding(eventType, callBack);
    }

    public static void AddListener<T>(EventType eventType, CallBack<T> callBack)
    {
        OnListenerAdding(eventType, callBack);
    }

    public static void AddListener<T, X>(EventType eventType, CallBack<T, X> callBack)
    {
        OnListenerAdding(eventType, callBack);
    }

    public static void RemoveListener(EventType eventType, CallBack callBack)
    {
        OnListenerRemoving(eventType, callBack);
    }

    public static void RemoveListener<T>(EventType eventType, CallBack<T> callBack)
    {
        OnListenerRemoving(eventType, callBack);
    }

    public static void RemoveListener<T, X>(EventType eventType, CallBack<T, X> callBack)
    {
        OnListenerRemoving(eventType, callBack);
    }

    public static void Broadcast(EventType eventType)
    {
        (GetListeners(eventType) as CallBack)?.Invoke();
    }

    public static void Broadcast<T>(EventType eventType, T arg)
    {
        (GetListeners(eventType) as CallBack<T>)?.Invoke(arg);
    }

    public static void Broadcast<T, X>(EventType eventType, T arg1, X arg2)
    {
        (GetListeners(eventType) as CallBack<T, X>)?.Invoke(arg1, arg2);
    }

    private static void OnListenerAdding(EventType eventType, Delegate callBack)
    {
        m_EventTable[eventType] = Delegate.Combine(GetListeners(eventType), callBack);
    }

    private static void OnListenerRemoving(EventType eventType, Delegate callBack)
    {
        m_EventTable[eventType] = Delegate.Remove(GetListeners(eventType), callBack);
    }

    private static Delegate GetListeners(EventType eventType)
    {
        m_EventTable.TryGetValue(eventType, out Delegate listeners);
        return listeners;
    }
}
