/// <summary>
/// The looks CustomCursor can show.
/// </summary>
public enum cursor_type { common, hidden, hand_look, foot, next_location, wire }
