/// <summary>
/// A callback that takes only a name, as a string, and returns nothing.
/// </summary>
public delegate void OnAchievmentCompleted(string name);
