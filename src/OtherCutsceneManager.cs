/*
 * Runs a list of events one at a time as a cutscene and claims finish_reward once all of them have
 * run. execute refills the queue from events2, and each call to next_step fires one event. The
 * chain therefore continues only when something calls next_step again, such as wait_time after its
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OtherCutsceneManager : MonoBehaviour
{
    Queue<CustomUnityEvent> event_list = new Queue<CustomUnityEvent>();

    [HideInInspector]
    public int step = 0;

    public List<CustomUnityEvent> events2;

    public Vector2 pos;

    [HideInInspector]
    public bool active;

    public Reward[] finish_reward;

    public void wait_time(float time) {
        Singleton<Utils>.Instance.setTimeOut(() => {
            next_step();
        }, time);
    }

    public void execute() {
        step = 0;
        event_list.Clear();
        foreach(CustomUnityEvent cutscene_event in events2) {
            event_list.Enqueue(cutscene_event);
        }
        next_step();
    }

    public void next_step() {
        if (event_list.Count < 1) {
            active = false;
            Reward.Claim(finish_reward);
            return;
        }
        CustomUnityEvent cur_event = event_list.Dequeue();
        step++;
        cur_event.event_?.Invoke();
    }


}
