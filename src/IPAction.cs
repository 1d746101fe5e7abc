/// <summary>
/// Declares no members; an implementer gains only this type.
/// </summary>
public interface IPAction
{
}
