using UnityEngine;

/// <summary>
/// Hints spoken through the game's own speech: each hint is a monolog or dialog action set in the
/// inspector, indexed by its number.
/// </summary>
public class MashaHints : Singleton<MashaHints>
{
    public CommonAction[] hints;

    /// <summary>
    /// Runs the hint's action directly, so the action in progress (a puzzle) stays current.
    /// </summary>
    public void show_hint(int n)
    {
        hints[n].execute();
    }
}
