/*
 * Runs its action once when a 2D collider enters, but only if the conditions pass and its UUID is
 * not used yet. It then saves the id, so the action does not run again.
 */
using UnityEngine;

public class TriggerEnterAction : UUID {
    public CommonAction action;
    public Condition[] conditions;
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!Condition.Test(conditions)){
            return;
        }
        if (used_id())
        {
            return;
        }
        action.self_execute();
        save_id();
    }
}
