/// <summary>
/// The action kinds a player can choose: none, walk, look, get or talk.
/// </summary>
public enum PActions { none, walk, look, get, talk }
