/*
 * Connects the wire puzzle to the action system: execute opens the puzzle, and MakeUpdate passes
 * each frame on for right-click handling.
 */
using UnityEngine;

public class WirePuzzleAction : CommonAction
{
    
    public override void execute()
    {
        Singleton<WirePuzzle>.Instance.start_puzzle();
    }
    public override void MakeUpdate()
    {
        Singleton<WirePuzzle>.Instance.MakeUpdate();
    }
}
