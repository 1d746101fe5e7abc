/// <summary>
/// Shared callback types.
/// </summary>
public static class Const
{
    public delegate void func();
}
