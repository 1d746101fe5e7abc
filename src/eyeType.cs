/// <summary>
/// Two eye sizes: small is value 0 and the default, big 1.
/// </summary>
public enum eyeType { small, big }
