/*
 * Invokes the configured event_ whenever this component or its GameObject gets disabled.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class MenuButton : MonoBehaviour
{
    public UnityEvent event_;

    private void OnDisable() {
        event_?.Invoke();
    }
}
