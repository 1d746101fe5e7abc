/*
 * Plays a cutscene as a queue of events. execute loads the list into a queue, tells ActionsManager
 * the cutscene started and fires the first event; each later step fires when next_step is called,
 * either by the global "cutscene_step_finished" event or by wait_time's timeout. When the queue is
 * empty it claims finish_reward, ends the cutscene, then claims finish_after_reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class ComicsUnityEvent {
    public UnityEvent event_;
    public UnityEvent onForce;
}

public class ComicsCutsceneManager : CommonAction
{
    public int start_action;

    [HideInInspector]
    public int step;

    public List<CustomUnityEvent> events2;
    private Queue<CustomUnityEvent> event_list = new Queue<CustomUnityEvent>();
    public Vector2 pos;
    [HideInInspector]
    public bool active;

    public Reward[] finish_reward;
    public Reward[] finish_after_reward;

    public void Start() {
        if (start_action > 0) {
            // Trims leading entries once at Start, so every later execute begins at that offset.
            events2 = events2.Skip(start_action).ToList();
        }
        EventManager.StartListening("cutscene_step_finished", next_step);
    }


    public void wait_time(float time) {
        Singleton<Utils>.Instance.setTimeOut(() => {
            next_step();
        }, time);
    }

    public override void execute() {
        step = 0;
        event_list.Clear();
        active = true;
        foreach (var event_ in events2) {
            event_list.Enqueue(event_);
        }
        Singleton<ActionsManager>.Instance.cutscene_start();
        next_step();
    }

    public override void self_execute() {
        Singleton<ActionsManager>.Instance.self_call_action(this);
    }


    public override void forced_close()
    {
    }
    public void next_step() {
        // Stray step-finished events outside a run are ignored.
        if (!active) {
            return;
        }
        if (event_list.Count < 1) {
            active = false;
            Reward.Claim(finish_reward);
            Singleton<ActionsManager>.Instance.cutscene_end();
            Reward.Claim(finish_after_reward);
            return;
        }
        var next_event = event_list.Dequeue();
        step++;
        next_event.event_?.Invoke();
    }
    public override Vector2 closePosition() {
        if (pos == Vector2.zero) {
            return Singleton<MainCharacter>.Instance.mouse_pos();
        }
        return pos;
    }
}
