/// <summary>
/// A plain item is picked up and used on objects; a clickable one fires its onClickEvent instead.
/// </summary>
public enum item_type { common, clickable }
