/*
 * Chooses between several actions by condition. Every member forwards to the first part whose
 * conditions all pass, or to the first part's action when none pass, and the choice is recomputed
 * on each call.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


/// <summary>
/// Pairs one action with the conditions that select it. Null conditions count as passing.
/// </summary>
[Serializable]
public class ConditionActionPart {
    public CommonAction action;
    public Condition[] conditions;
}

public class ConditionAction : CommonAction {
    public ConditionActionPart[] actions;

    public override bool need_walk_close {
        get {
            return cur_action().need_walk_close;
        }
    }

    public override bool need_direction {
        get {
            return cur_action().need_direction;
        }
    }

    public override bool direction_right {
        get {
            return cur_action().direction_right;
        }
    }

    public CommonAction cur_action () {
        foreach (var part in actions) {
            if (Condition.Test(part.conditions)) {
                return part.action;
            }
        }
        // An empty actions array throws IndexOutOfRangeException here.
        return actions[0].action;
    }

    public override void execute() {
        cur_action().execute();
    }

    public override void MakeUpdate() {
        cur_action().MakeUpdate();
    }

    public override bool isWalkCloseNeed() {
        return cur_action().isWalkCloseNeed();
    }

    public override Vector2 closePosition() {
        return cur_action().closePosition();
    }

}
