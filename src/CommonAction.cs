/*
 * Base of every action ActionsManager runs. execute starts the action, MakeUpdate receives
 * per-frame calls while it is current, and forced_close ends it early; all three do nothing here.
 * The walk and direction flags are inspector fields behind virtual properties, read by
 * select_action and onComeCloseToAction. self_execute replaces the current action, while
 * forced_execute closes it first.
 */
using UnityEngine;

public class CommonAction : MonoBehaviour
{
    public virtual void execute()
    {
    }

    public virtual void MakeUpdate()
    {
    }

    public bool need_walk_close_ = false;
    public bool need_direction_ = false;
    public bool direction_right_ = false;

    public virtual bool need_walk_close
    {
        get
        {
            return need_walk_close_;
        }
        set
        {
            need_walk_close_ = value;
        }
    }
    public virtual bool need_direction
    {
        get
        {
            return need_direction_;
        }
        set
        {
            need_direction_ = value;
        }
    }
    public virtual bool direction_right
    {
        get
        {
            return direction_right_;
        }
        set
        {
            direction_right_ = value;
        }
    }

    public virtual bool isWalkCloseNeed()
    {
        return this.need_walk_close;
    }

    public virtual void self_execute()
    {
        Singleton<ActionsManager>.Instance.self_call_action(this);
    }
    public virtual void forced_execute()
    {
        Singleton<ActionsManager>.Instance.forced_call_action(this);
    }

    public virtual void forced_close()
    {
    }

    /// <summary>
    /// Default walk target is the mouse position at the time of the call.
    /// </summary>
    public virtual Vector2 closePosition()
    {
        return Singleton<MainCharacter>.Instance.mouse_pos();
    }
}
