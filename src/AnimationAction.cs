/*
 * Action that plays a named animation through AnimationsManager after a 0.1 second delay. When it
 * ends, rewards are claimed, ActionsManager is told the action finished and, for a cutscene step,
 * cutscene_step_finished fires.
 */
using UnityEngine;

public class AnimationAction : CommonAction
{
    public string anim_name;
    public bool cutscene;
    public Vector2 pos;
    public Reward[] rewards;
    public string targetEventName = "anim_finished";
    private AnimationsManager animM;

    void Start()
    {
        animM = Singleton<AnimationsManager>.Instance;
    }

    public override void execute()
    {
        Singleton<Utils>.Instance.setTimeOut(() =>
             {
                 Singleton<AnimationsManager>.Instance.perform_animation(anim_name, targetEventName, OnAnimEnd);
             }, .1f);
    }

    public void OnAnimEnd()
    {
        Reward.Claim(rewards);
        Singleton<ActionsManager>.Instance.actionFinished();

        if (cutscene)
        {

            EventManager.TriggerEvent("cutscene_step_finished");
        }
    }

    public override bool isWalkCloseNeed()
    {
        return this.need_walk_close;
    }

    public override Vector2 closePosition()
    {
        // A pos of (0, 0) means unset, so the mouse position is used; the world origin cannot be a
        // walk target.
        if (pos == Vector2.zero)
        {
            return Singleton<MainCharacter>.Instance.mouse_pos();

        }
        return pos;
    }
}
