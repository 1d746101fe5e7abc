/*
 * Broadcasts "cutscene_step_finished", which advances a listening cutscene by one step.
 */
using UnityEngine;

public class CutsceneEvent : MonoBehaviour
{
    public void call_event() {
        EventManager.TriggerEvent("cutscene_step_finished");
    }
}
