/*
 * Runs a cutscene from a list of wrapped UnityEvents, with a start offset, a step counter and
 * rewards. CustomUnityEvent wraps one UnityEvent so a list of them serializes in the inspector.
 * execute queues the list, signals ActionsManager and runs the first entry, and each
 * cutscene_step_finished advances one entry. When the queue empties it claims finish_reward, ends
 * the cutscene, then claims finish_after_reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class CustomUnityEvent
{
    public UnityEvent event_;

    
}
public class CutsceneManager2 : CommonAction
{
    public int start_action;
    [HideInInspector]
    public int step;
    public List<CustomUnityEvent> events2;
    public Vector2 pos;
    [HideInInspector]
    public bool active;

    Queue<CustomUnityEvent> event_list = new Queue<CustomUnityEvent>();
    public Reward[] finish_reward;
    public Reward[] finish_after_reward;

    public void Start()
    {
        // With start_action 2 and five events, Skip leaves the last three, and the list is
        // replaced for good; zero or negative values keep it whole.
        if (start_action > 0)
        {
            events2 = events2.Skip(start_action).ToList();
        }              

        EventManager.StartListening("cutscene_step_finished", next_step);
    }

    /// <summary>
    /// Calls next_step directly after the delay rather than raising the shared event, so only this
    /// manager advances.
    /// </summary>
    public void wait_time(float time)
    {
        Utils.Instance.setTimeOut(() =>
        {
            next_step();

        }, time);
    }

    public override void execute()
    {
        // step counts invoked entries; it reads 1 while the first entry runs.
        step = 0;
        event_list.Clear();
        active = true;

        foreach (CustomUnityEvent ev in events2)
        {
            event_list.Enqueue(ev);
        }

        ActionsManager.Instance.cutscene_start();
        next_step();
    }

    public override void self_execute()
    {
        ActionsManager.Instance.self_call_action(this);
    }    

    public override void forced_close()
    {
        Debug.Log("close?");
    }


    public void next_step()
    {
        if (!active)
        {
            return;
        }

        if (event_list.Count < 1)
        {
            active = false;
            // finish_reward is claimed before cutscene_end and finish_after_reward after it, so
            // rewards can be split around the end of the cutscene.
            Reward.Claim(finish_reward);
            ActionsManager.Instance.cutscene_end();
            Reward.Claim(finish_after_reward);

            return;
        }

        CustomUnityEvent customEvent = event_list.Dequeue();

        // step is incremented before the invoke, so the running entry sees its own 1-based number.
        step++;
        customEvent.event_?.Invoke();
    }


    public override Vector2 closePosition()
    {
        if (pos == Vector2.zero)
        {
            return MainCharacter.Instance.mouse_pos();
        }

        return pos;
    }


}
