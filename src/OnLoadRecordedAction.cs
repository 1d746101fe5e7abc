/*
 * Keeps a one-time flag under this object's id. On scene load it replays event_ if the flag is
 * set; execute sets the flag and reverse_execute clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class OnLoadRecordedAction : UUID
{
    public UnityEvent event_;
    public bool log;

    IEnumerator Start() {
        yield return new WaitForEndOfFrame();
        if (used_id()) {
            event_?.Invoke();
        }
    }

    public void execute() {
        if (!used_id()) save_id();
    }

    public void reverse_execute() {
        if (used_id()) unsave_id();
    }
}
