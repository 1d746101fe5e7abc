/// <summary>
/// Outcome of a quick-time check; none is zero and the default.
/// </summary>
public enum quickTimeResult { none, hit, miss, critical_miss }
