using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data holder; nothing builds or reads one.
/// </summary>
public class AvailAction
{
    public PActions actionId;
    public string use_button;
    public object[] args;

    public AvailAction(PActions actionId, string use_button, object[] args)
    {
        this.actionId = actionId;
        this.use_button = use_button;
        this.args = args;
    }
}


/// <summary>
/// Only creates empty dictionaries; nothing adds to them.
/// </summary>
public class ActionsManagerOld : MonoBehaviour
{
    public IPAction currentAction;
    public PActions currentActionId;
    public string last_use_button;
    public string start_dialog_counter;

    public bool force_activate_action;
    
    private Dictionary<PActions, IPAction> actions;
    private Dictionary<PActions, AvailAction> availableActions;

    private Animator anim;

    private void Start()
    {
        actions = new Dictionary<PActions, IPAction>();

        availableActions = new Dictionary<PActions, AvailAction>();
    }
}
