// Stand-in for the Android native plug-ins' event dispatcher: listeners by event name.
using System;
using System.Collections.Generic;

public class EventDispatcherBase
{
    readonly Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

    public void addEventListener(string eventName, Action handler)
    {
        if (!listeners.TryGetValue(eventName, out var list)) listeners[eventName] = list = new List<Action>();
        list.Add(handler);
    }

    public void dispatch(string eventName)
    {
        if (listeners.TryGetValue(eventName, out var list))
            foreach (var h in list.ToArray()) h();
    }
}
