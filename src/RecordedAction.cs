/*
 * Invokes event_ one frame after scene start when test is set or used_id() reports true, and
 * execute() calls save_id() before invoking it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.Events;

public class RecordedAction : UUID {
    public UnityEvent event_;
    public bool test = false;



    IEnumerator Start()	{
 		yield return new WaitForEndOfFrame();
        if (test) {
            event_?.Invoke();
        }
        else if (used_id()) {
            event_?.Invoke();
        }
    }

    public void execute() {
        save_id();
        event_?.Invoke();
    }
}
