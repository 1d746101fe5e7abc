/// <summary>
/// Bomb stages in the order they are solved; none marks all three solved.
/// </summary>
public enum bombPuzzleType { one, two, three, none }
