/// <summary>
/// An achievement passed one of its notification borders; value is its watched target.
/// </summary>
public delegate void OnAchievmentProgress(string name, int border, int value);
