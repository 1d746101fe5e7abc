/// <summary>
/// Four directions, numbered 0 to 3: left, down, right, up.
/// </summary>
public enum direction_type { left, down, right, up }
