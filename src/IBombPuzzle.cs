/// <summary>
/// One stage of the bomb; BombPuzzle activates the current one and updates it each frame.
/// </summary>
public interface IBombPuzzle
{
    void Activate();
    void Deactivate();
    void MakeUpdate();
}
