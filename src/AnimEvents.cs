/*
 * Watches the Animator on the same object and runs registered callbacks once a named state on
 * layer 0 is nearly finished. Callers register through onAnimEnd and remove by name through off,
 * and Update checks every registration each frame. Callbacks marked destroyOnCall are gathered
 * during the loop and removed only after it, so the list is not changed while it is being walked.
 */
using System;
using System.Collections.Generic;
using Random = System.Random;
using UnityEngine;

public class AnimEvents : MonoBehaviour {
	List<AnimEvent> anim_events;
	List<AnimEvent> events_need_destroy;

    Animator anim;
	public string event_name;
	void Awake(){
        anim = transform.GetComponent<Animator>();
        anim_events = new List<AnimEvent>();
        events_need_destroy = new List<AnimEvent>();
    }

    public void onAnimEnd(string anim_name, Func method, bool destroyOnCall = false){
        anim_events.Add(new AnimEvent(anim_name, method, destroyOnCall));
    }

    public void off(string name){
        // Removes only the first registration with a matching name; a name with no registration is
        // ignored.
        int id = anim_events.FindIndex(anim_event => anim_event.name == name);
        if (id > -1) {
            anim_events.RemoveAt(id);
        }
    }

    void Update(){
        events_need_destroy.Clear();

        for (int i = 0; i < anim_events.Count; i++) {
            var anim_event = anim_events[i];
            if (anim){
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(anim_event.name)){
			        // Fires once normalizedTime reaches 0.9, that is 90% of the first play, and
			        // not while blending. The check repeats every frame, so a callback not marked
			        // destroyOnCall runs again each frame for as long as the state stays current.
			        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f && !anim.IsInTransition(0)){
			            if (anim_event.name=="hide_prev"){
			            	Debug.Log(anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
			            }
			            if (anim_event.destroyOnCall){
			                events_need_destroy.Add(anim_event);
			            }
			            anim_event.method();
			        }
		    
                }
            }
        }
        foreach (var anim_event in events_need_destroy){
            anim_events.Remove(anim_event);
        }
    }

    public void onAnimationEnd()
    {
    	EventManager.TriggerEvent(event_name);
    }
}
