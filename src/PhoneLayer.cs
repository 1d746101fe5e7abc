/// <summary>
/// Three phone layers, numbered 0 to 2 in the order listed.
/// </summary>
public enum PhoneLayer
{
    select_number,
    type_number,
    calling
}
