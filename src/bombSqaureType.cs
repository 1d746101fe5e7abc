/// <summary>
/// Four kinds, explosive or a colour; explosive is the default value.
/// </summary>
public enum bombSqaureType { explosive, red, green, blue }
