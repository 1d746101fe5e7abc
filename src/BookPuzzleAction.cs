/*
 * Opens the book puzzle when executed. The walk target is pos, or the mouse position when pos is
 * left at zero.
 */
using UnityEngine;

public class BookPuzzleAction : CommonAction
{
    public BookPuzzleManager manager;

    public Vector2 pos;
    public override void execute()
    {
        manager.show();
        
    }

    public override Vector2 closePosition()
    {
        if (pos != Vector2.zero)
            return pos;
        return Singleton<MainCharacter>.Instance.mouse_pos();
    }
}
