/*
 * Action that starts the eye fight through EyeFightManager with its ready flag.
 */
using UnityEngine;

public class EyeFightAction : CommonAction
{
    public Vector2 pos;
    public bool _ready;
    public bool ready {
        get => _ready;
        set => _ready = value;
    }
    public override void execute()
    {
        Singleton<EyeFightManager>.Instance.start_process(ready);
    }
    public override Vector2 closePosition()
    {
        // A zero pos means none is set, so the mouse position is used instead.
        if (pos != Vector2.zero)
            return pos;

        return Singleton<MainCharacter>.Instance.mouse_pos();
    }
}
