/// <summary>
/// A phone layer script, found on the parent of its layer object; told when its layer is shown.
/// </summary>
public interface IPhoneLayer
{
    void onActivate();
}
