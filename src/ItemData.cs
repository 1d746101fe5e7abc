using UnityEngine;

/// <summary>
/// One kind of inventory item, kept as an asset and found by id. description is the monolog the
/// hero says on a right click; onClickEvent is the event a clickable item fires.
/// </summary>
[CreateAssetMenu(fileName = "ItemData", menuName = "Inventory/ItemData")]
public class ItemData : ScriptableObject
{
    public int id;
    public Sprite sprite;
    public item_type type;
    public TextAsset description;
    public string onClickEvent;
}
