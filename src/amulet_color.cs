/// <summary>
/// Four amulet colours, numbered 0 to 3 in the order listed.
/// </summary>
public enum amulet_color { red, green, blue, yellow }
