/*
 * Opens the amulet answer panel when executed, and sends the character to the inspector-set pos
 * before that.
 */
using UnityEngine;

public class AmuletAnswerAction : CommonAction
{
    private AmuletAnswer amulet_answer;

    public Vector2 pos;
    public void Start()
    {
        amulet_answer = Singleton<AmuletAnswer>.Instance;
    }

    public override void execute()
    {
        amulet_answer.activate();
    }
    
    public override Vector2 closePosition()
    {
        return pos;
    }
}
