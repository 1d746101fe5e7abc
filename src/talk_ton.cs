/// <summary>
/// Voice of a typed dialog page, by the page id DialogPart2 gives: 0 the hero's repeated choice,
/// 1 a choice, 2 the other speaker.
/// </summary>
public enum talk_ton { main_char, common, women }
