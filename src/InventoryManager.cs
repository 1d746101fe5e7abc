using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holds the items in order of arrival and shows them in the slots, one item per slot, hiding the
/// empty ones. A left click picks a plain item up (it wiggles while held); clicking an object then
/// uses it there.
/// </summary>
public class InventoryManager : Singleton<InventoryManager>
{
    /// <summary>Every item the game knows, looked up by id.</summary>
    public ItemData[] items = new ItemData[0];
    public InventoryItem[] slots = new InventoryItem[0];
    /// <summary>Says the descriptions; made on this object when first needed if not set.</summary>
    public MonologAction desc_monolog;

    [HideInInspector]
    public InventoryItem active_inv_item;

    private List<ItemData> held = new List<ItemData>();

    /// <summary>
    /// Restores the items saved in Storage, after every slot has woken.
    /// </summary>
    void Start()
    {
        int[] saved = Storage.Instance.data.items_ids;
        if (saved != null)
        {
            foreach (int id in saved)
            {
                addById(id, false);
            }
        }
    }

    /// <summary>
    /// With notify set the get-item sound plays. An unknown id adds nothing.
    /// </summary>
    public void addById(int id, bool notify)
    {
        ItemData data = items.FirstOrDefault(i => i != null && i.id == id);
        if (data == null)
        {
            Debug.LogError("No item with id " + id);
            return;
        }
        held.Add(data);
        update_slots();
        if (notify && SoundManager.Instance.get_item_source != null)
        {
            SoundManager.Instance.play_get_item();
        }
    }

    /// <summary>
    /// Removes one item with this id, dropping it first if it is held.
    /// </summary>
    public void removeById(int id)
    {
        int index = held.FindIndex(i => i.id == id);
        if (index < 0)
        {
            return;
        }
        if (active_inv_item != null && active_inv_item.data == held[index])
        {
            drop();
        }
        held.RemoveAt(index);
        update_slots();
    }

    private void update_slots()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            ItemData data = i < held.Count ? held[i] : null;
            slots[i].gameObject.SetActive(data != null);
            if (data != null)
            {
                slots[i].update_data(data);
            }
            else
            {
                slots[i].data = null;
            }
        }
    }

    /// <summary>
    /// Compares how many items with this id are held, with Storage.test's comparators: "eq" (also
    /// for null), "gte", "lt"; any other passes.
    /// </summary>
    public bool test(int id, int value, string comparator)
    {
        int count = held.Count(i => i.id == id);
        comparator = comparator ?? "eq";
        if (comparator == "eq")
        {
            return count == value;
        }
        else if (comparator == "gte")
        {
            return count >= value;
        }
        else if (comparator == "lt")
        {
            return count < value;
        }
        return true;
    }

    public void save()
    {
        Storage.Instance.save_items(held.Select(i => i.id).ToArray());
    }

    /// <summary>
    /// Picks the item up, or puts it back when it is the one already held.
    /// </summary>
    public void click(InventoryItem item, PointerEventData data)
    {
        bool same = active_inv_item == item;
        drop();
        if (!same)
        {
            active_inv_item = item;
            item.start_shake();
        }
    }

    public void drop()
    {
        if (active_inv_item == null)
        {
            return;
        }
        active_inv_item.stop_shake();
        active_inv_item = null;
    }

    /// <summary>
    /// Uses the held item on a clicked object: its ItemAction runs the variant for that item. The
    /// item is put back either way; rewards of the action may take it.
    /// </summary>
    public void onActiveObjectClick(ItemAction itemAction)
    {
        ItemData data = active_inv_item.data;
        drop();
        if (itemAction != null && itemAction.check(data))
        {
            itemAction.use(data);
        }
    }

    public void EnterItem(InventoryItem item, bool clickable)
    {
        if (clickable)
        {
            Singleton<CustomCursor>.Instance.setCursorHand(cursor_priorities.inventory_zone);
        }
        else
        {
            Singleton<CustomCursor>.Instance.setCursorHandLook(cursor_priorities.inventory_zone);
        }
    }

    public void ExitItem(InventoryItem item, bool clickable)
    {
        Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.inventory_zone);
    }

    public void TriggerEvent(string event_name)
    {
        EventManager.TriggerEvent(event_name);
    }

    /// <summary>
    /// The hero says the description as a monolog.
    /// </summary>
    public void show_desc(TextAsset description)
    {
        if (desc_monolog == null)
        {
            desc_monolog = gameObject.AddComponent<MonologAction>();
            desc_monolog.cutscene_monolog = false;
            desc_monolog.monologManager = Singleton<MainCharacter>.Instance.monologManager;
        }
        desc_monolog.show_text(description);
    }
}
