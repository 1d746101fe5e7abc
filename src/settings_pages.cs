/// <summary>
/// Three settings pages; settings is value 0 and the default.
/// </summary>
public enum settings_pages { settings, controls, credits }
