/*
 * Two-way action whose state is the saved counter of this object's UUID. execute saves the id and
 * fires event_, execute_reverse unsaves it and fires reverse_event_, and change flips whichever is
 * current. Start replays event_ after the first frame when the id is saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReverseableRecorededAction : UUID
{
    public UnityEngine.Events.UnityEvent event_;
    public UnityEngine.Events.UnityEvent reverse_event_;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        if (used_id()){
            event_?.Invoke();
        }
    }

    public void execute(){
        save_id();
        event_?.Invoke();
    }

    public void execute_reverse(){
        unsave_id();
        reverse_event_?.Invoke();
    }

    public void change(){
        if (used_id()){
            execute_reverse();
        }else{
            execute();
        }
    }
}
