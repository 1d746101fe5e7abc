/*
 * Runs a cutscene as a queue of UnityEvents played one at a time. execute copies the inspector
 * events into the queue, tells ActionsManager the cutscene started and invokes the first. Each
 * cutscene_step_finished event invokes the next, and once the queue is empty the cutscene ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CutsceneManager : CommonAction
{
    public UnityEvent[] events;
    public Vector2 pos;
    public bool active;

    Queue<UnityEvent> event_list = new Queue<UnityEvent>();

    public void Start()
    {
        EventManager.StartListening("cutscene_step_finished", next_step);
    }

    public override void execute()
    {
        event_list.Clear();
        active = true;

        foreach (UnityEvent ev in events)
        {
            event_list.Enqueue(ev);
        }

        ActionsManager.Instance.cutscene_start();
        next_step();        
    }


public void next_step()
    {
        // Every instance listens to the same shared event, so steps arriving while this cutscene
        // isn't running are ignored.
        if (!active)
        {
            return;
        }

        if (event_list.Count < 1)
        {
            active = false;
            ActionsManager.Instance.cutscene_end();

            return;
        }

        UnityEvent ev = event_list.Dequeue();
        ev?.Invoke();
    }


    /// <summary>
    /// Falls back to the mouse position when pos is left at (0,0), so a cutscene placed exactly at
    /// the origin cannot use that point.
    /// </summary>
    public override Vector2 closePosition()
    {
        if (pos == Vector2.zero)
        {
            return MainCharacter.Instance.mouse_pos();
        }

        return pos;
    }


}
