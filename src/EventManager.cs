using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Named events of the scene: Storage fires "storage:key" on each change, cutscene steps report
/// "cutscene_step_finished", and so on. Listeners live with the scene's instance.
/// </summary>
public class EventManager : Singleton<EventManager>
{
    private Dictionary<string, UnityEvent> eventDictionary = new Dictionary<string, UnityEvent>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        var events = Instance.eventDictionary;
        UnityEvent thisEvent;
        if (!events.TryGetValue(eventName, out thisEvent))
        {
            thisEvent = new UnityEvent();
            events.Add(eventName, thisEvent);
        }
        thisEvent.AddListener(listener);
    }

    /// <summary>
    /// A new delegate over the same target and method removes the listener added before.
    /// </summary>
    public static void StopListening(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string eventName)
    {
        UnityEvent thisEvent;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
