/*
 * Action that hands its choices and sprite, plus itself, to MonologPictureSelectManager. Its walk
 * target is pos, or the mouse position when pos is zero.
 */
using UnityEngine;

public class ChoiceAction : CommonAction
{
    public ChoiceActionEl[] choices;
    public string demon_text;
    public string angel_text;
    public Sprite sprite;
    public Vector2 pos;


    public override void execute()
    {
        Singleton<MonologPictureSelectManager>.Instance.selectChoice(choices, sprite, this);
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
