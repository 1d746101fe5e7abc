/*
 * Action that plays its monolog through a MonologManager, falling back to the main character's
 * when none is assigned, and claims its rewards at start. While current, it forwards per-frame
 * updates, and forced_close closes the monolog. show_text swaps the text and starts through
 * self_execute, replacing ActionsManager's current action without closing it.
 */
using UnityEngine;

public class MonologAction : CommonAction
{
    public TextAsset monolog;
    public bool cutscene_monolog = true;
    public float deactive_time = 2.0f;
    public bool self_deactivate;
    public Vector2 pos;
    public MonologManager monologManager;
    public Reward[] reward;

    public void Start()
    {
        if (monologManager == null)
        {
            monologManager = Singleton<MainCharacter>.Instance.monologManager;
        }
    }

    public void show_text(TextAsset text)
    {
        monolog = text;
        this.self_execute();
    }

    public override void execute()
    {
        monologManager.startMonolog(monolog, cutscene_monolog, self_deactivate, deactive_time);
        Reward.Claim(reward);
    }

    public override void forced_close()
    {
        monologManager.forced_close();
    }

    public override void MakeUpdate()
    {
        monologManager.MakeUpdate();
    }

    public override bool isWalkCloseNeed()
    {
        return this.need_walk_close;
    }

    public override Vector2 closePosition()
    {
        if (pos == Vector2.zero)
        {
            return base.closePosition();
        }
        return pos;
    }
}
