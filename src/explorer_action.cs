/// <summary>
/// The explorer menu's verbs; none, the default, means no verb chosen.
/// </summary>
public enum explorer_action { none, look, get, talk }
