/// <summary>
/// Four amulet shapes, numbered 0 to 3 in the order listed.
/// </summary>
public enum amulet_shape { circle, square, triangle, star }
