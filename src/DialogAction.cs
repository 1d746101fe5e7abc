/*
 * Action that starts its dialog in DialogManager2 and claims the single reward at once, at dialog
 * start. While current, it forwards per-frame updates to DialogManager2. Its walk target is pos,
 * or the mouse position when pos is zero.
 */
using UnityEngine;

public class DialogAction : CommonAction
{
    public TextAsset dialog;
    public Reward reward;
    public Vector2 pos;
    public bool cutscene_dialog;

    public override void execute()
    {
        Singleton<DialogManager2>.Instance.startDialogByName(dialog, null, cutscene_dialog);
        if (reward != null)
        {

            reward.Claim();
        }
    }

    public override void MakeUpdate()
    {
        Singleton<DialogManager2>.Instance.MakeUpdate();
    }

    public override bool isWalkCloseNeed()
    {
        return this.need_walk_close;
    }

    public override Vector2 closePosition()
    {
        if (pos == Vector2.zero)
        {
            return Singleton<MainCharacter>.Instance.mouse_pos();

        }
        return pos;
    }
}
