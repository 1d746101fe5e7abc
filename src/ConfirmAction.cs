/*
 * Asks for confirmation through the Confirmer dialog. Confirming invokes event_, and only the
 * decline path reports actionFinished to ActionsManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConfirmAction : CommonAction {
    public string text;
    public string confrim_text;
    public string decline_text;

    public UnityEngine.Events.UnityEvent event_;

    public override void execute() {
        Confirmer.Instance.show_confirmer(text, onConirm, action_finished, confrim_text, decline_text);
    }

    public void onConirm () {
        event_?.Invoke();
    }

    public void action_finished () {
        ActionsManager.Instance.actionFinished();
    }
}
