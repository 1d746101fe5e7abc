/*
 * Raises cutscene_step_finished after the given delay in seconds, so a cutscene step can just
 * wait.
 */
using UnityEngine;

public class Cutscene_Wait_Time: MonoBehaviour
{
    public void wait_time(float time)
    {
        Utils.Instance.setTimeOut(() =>
        {
            EventManager.TriggerEvent("cutscene_step_finished");

        }, time);
    }
}
