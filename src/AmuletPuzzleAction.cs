/*
 * Activates the circle puzzle and plays the optional opening sound when executed; per-frame
 * updates are forwarded to the puzzle through MakeUpdate.
 */
using UnityEngine;

public class AmuletPuzzleAction : CommonAction
{
    public CirclePuzzle circle_puzzle;
    public AudioClip onOpenSound;
    public AudioClip onEndSound;

    public override void execute()
    {
        circle_puzzle.activate();
        if (onOpenSound != null)
        {
            SoundManager.Instance.PlaySingle(onOpenSound, 1f);
        }
    }

    public override void MakeUpdate()
    {
        circle_puzzle.MakeUpdate();
    }

    /// <summary>
    /// Whether the character walks close first comes from the inherited need_walk_close flag.
    /// </summary>
    public override bool isWalkCloseNeed()
    {
        return need_walk_close;
    }

    
}
