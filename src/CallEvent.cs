/*
 * Fires one inspector-assigned UnityEvent, doing nothing when it is null.
 */
using UnityEngine;
using UnityEngine.Events;

public class CallEvent : MonoBehaviour
{
    public UnityEvent event_;
    public void call_event()
    {
        event_?.Invoke();
    }
}
