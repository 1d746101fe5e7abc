/*
 * Lets animation events fire Animator triggers or named UnityEvents; Start indexes the configured
 * actions by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class EventAction {
    public string name;
    public UnityEvent event_;
}

public class ComplexAnimationEvents : MonoBehaviour
{
    public EventAction[] actions;
    public Animator anim;
    Dictionary<string, UnityEvent> acion_dict = new Dictionary<string, UnityEvent>();

    // Start is called before the first frame update
    void Start()
    {
        foreach (var action in actions) {
            // Dictionary.Add throws on a duplicate action name.
            acion_dict.Add(action.name, action.event_);
        }
    }

    public void set_anim_trigger(string name) {
        anim.SetTrigger(name);
    }

    public void call_complex_event(string name) {
        // An unknown name leaves event_ null, so nothing fires.
        acion_dict.TryGetValue(name, out UnityEvent event_);
        event_?.Invoke();
    }
}
