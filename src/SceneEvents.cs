/*
 * Scene-wide table of named UnityEvents. call_event fires the first entry with the given name, and
 * an unknown name or a missing event does nothing.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class SceneEvent{
    public SceneEvent(){}
    public string event_name;
    public UnityEngine.Events.UnityEvent event_;
}

public class SceneEvents : Singleton<SceneEvents>
{
    public SceneEvent[] events;

    public void call_event(string event_name){
        var ev = events.Where(ev => ev.event_name == event_name).FirstOrDefault();
        ev?.event_?.Invoke();
    }
}
