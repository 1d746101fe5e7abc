/*
 * Drives the inventory bar through a built location. Items are granted and taken with inventory
 * Rewards, slots are clicked through their pointer handlers, and held items are used on objects by
 * sending OnMouseDown. Results are read back from slot state, the hero's bubble text, Storage
 * counters and inventory Conditions. BuildScene must run before each test's first Host.Frame.
 * InventoryJob runs it again after Host.Reset and a save, to check that the new scene's slots are
 * restored; the fields then point at the rebuilt objects, and the slot array is refilled in place.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class InventoryTests : EngineFixture
{
    InventoryManager inventory;
    /// <summary>
    /// The bar has one more slot than the catalogue has items, so at least one slot is always left
    /// over.
    /// </summary>
    InventoryItem[] slots = new InventoryItem[3];
    ItemData key, lamp;
    MonologManager monolog;
    TextMeshPro bubble_text;
    CustomCursor cursor;

    /// <summary>
    /// The description is stored under name + "_desc" with the text "Это " + name + ".", which is
    /// the exact line the right-click check expects in the bubble. The 512×256 sprite is what slot
    /// sizing is measured against.
    /// </summary>
    static ItemData Item(int id, string name, item_type type = item_type.common)
    {
        var data = ScriptableObject.CreateInstance<ItemData>();
        data.id = id;
        data.type = type;
        data.sprite = Sprite.Create(new Texture2D(512, 256), new Rect(0, 0, 512, 256), Vector2.zero);
        data.description = Json(name + "_desc", "Это " + name + ".");
        return data;
    }

    // The location as its scene would hold it: camera, hero with his speech bubble, cursor,
    // the inventory bar with three slots and its item catalogue.
    void BuildScene()
    {
        // The MainCamera tag is what Camera.main looks up.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("GameMaster").AddComponent<GameMaster>();
        var hero = new GameObject("hero").AddComponent<MainCharacter>();
        // The bubble is kept in a field so FinishMonolog can send its hide event and tests can
        // read its text.
        hero.monologManager = monolog = TestScene.Bubble(hero.gameObject);
        bubble_text = monolog.textMesh.GetComponent<TextMeshPro>();
        hero.actionsManager = TestScene.Actions();
        cursor = CustomCursor.Instance;

        key = Item(1, "ключ");
        // Clickable, with an onClickEvent whose name matches the listener registered in
        // InventoryJob.
        lamp = Item(2, "фонарь", item_type.clickable);
        lamp.onClickEvent = "lamp_click";
        var bar = new GameObject("inventory");
        inventory = bar.AddComponent<InventoryManager>();
        // Catalogue ids 1 and 2 are the "1" and "2" strings used by inventory Rewards and
        // Conditions.
        inventory.items = new[] { key, lamp };
        for (int i = 0; i < slots.Length; i++)
        {
            var slot = Ui("slot" + i, bar.transform);
            slot.AddComponent<Image>();
            slots[i] = slot.AddComponent<InventoryItem>();
            // Slots start hidden; a slot is shown only once an item lands in it.
            slot.SetActive(false);
        }
        inventory.slots = slots;
    }

    // An object in the location: a sprite with a collider and, for items used on it, an ItemAction.
    ActiveObject Thing(string name, params ItemActionVariant[] variants)
    {
        var obj = TestScene.Thing(name);
        obj.actions = new Actions { item_obj = obj.gameObject };
        // The wall gets no variants, so no held item has an action to run on it.
        obj.gameObject.AddComponent<ItemAction>().itemVariants = variants;
        return obj;
    }

    // The hero's line stays up 5 s, then the bubble's hide animation reports back and the action ends.
    void FinishMonolog()
    {
        // The extra 0.1 s ensures the 5 s hold has elapsed before the hide event is sent.
        Host.Run(5.1f);
        monolog.gameObject.SendMessage("onHidePrev");
        // One more frame so the action manager sees the monolog action end.
        Host.Frame();
    }

    [Fact]
    public void InventoryJob()
    {
        BuildScene();
        var open = new GameObject("open door").AddComponent<MonologAction>();
        open.monologManager = monolog;
        open.cutscene_monolog = false;
        open.monolog = Json("open_door", "Открыто.");
        // Two rewards: the door_open counter goes up by one and item 1 goes down by one, so using
        // the key on the door also consumes it.
        open.reward = new[] { new Reward("counters", "door_open", 1), new Reward("inventory", "1", -1) };
        var door = Thing("door", new ItemActionVariant { itemData = key, action = open });
        var wall = Thing("wall");
        // One frame so the components' startup runs before any item is granted.
        Host.Frame();

        new Reward("inventory", "1", 1).Claim();
        Assert.True(slots[0].gameObject.activeSelf);
        Assert.Same(key.sprite, slots[0].image.sprite);
        // 239 × 119.5 keeps the 512 × 256 sprite's 2:1 aspect (239 / 119.5 = 2).
        Assert.Equal(new Vector2(239, 119.5f), slots[0].rect.sizeDelta);
        Assert.False(slots[1].gameObject.activeSelf);
        Assert.True(new Condition("inventory", "1", 1).Test());

        // hover: the hand-and-eye cursor, gone on leaving
        slots[0].OnPointerEnter(Pointer(PointerEventData.InputButton.Left));
        Assert.True(cursor.inventory_obj.activeSelf);
        Assert.False(cursor.cursor.enabled);
        slots[0].OnPointerExit(Pointer(PointerEventData.InputButton.Left));
        Assert.False(cursor.inventory_obj.activeSelf);
        Assert.True(cursor.cursor.enabled);

        // right click: the hero says the description
        slots[0].OnPointerDown(Pointer(PointerEventData.InputButton.Right));
        Host.Frame();
        Assert.Equal("Это ключ.", bubble_text.text);
        // A right click only describes the item; nothing is held.
        Assert.Null(inventory.active_inv_item);
        FinishMonolog();
        Assert.False(Singleton<ActionsManager>.Instance.haveCurAction());

        // left click picks it up; the door has a variant for it
        slots[0].OnPointerDown(Pointer(PointerEventData.InputButton.Left));
        Assert.Same(slots[0], inventory.active_inv_item);
        // The door's variant matches the held key. Its rewards land at once (asserted before any
        // frame), while the bubble text appears only after the next frame.
        door.gameObject.SendMessage("OnMouseDown");
        Assert.Null(inventory.active_inv_item);
        Assert.Equal(1, Storage.Instance.get("door_open"));
        Assert.False(slots[0].gameObject.activeSelf);
        Assert.False(new Condition("inventory", "1", 1).Test());
        Host.Frame();
        Assert.Equal("Открыто.", bubble_text.text);
        FinishMonolog();

        // the wall has none: the item is only put back
        new Reward("inventory", "1", 1).Claim();
        slots[0].OnPointerDown(Pointer(PointerEventData.InputButton.Left));
        wall.gameObject.SendMessage("OnMouseDown");
        Assert.Null(inventory.active_inv_item);
        Assert.False(Singleton<ActionsManager>.Instance.haveCurAction());
        // The held item went back unused, so the count is exactly 1 under "eq".
        Assert.True(new Condition("inventory", "1", 1, "eq").Test());

        // a clickable item fires its event instead of being picked up
        int lamp_clicks = 0;
        EventManager.StartListening("lamp_click", () => lamp_clicks++);
        new Reward("inventory", "2", 1).Claim();
        // Slot 0 still holds the key, so the lamp fills slot 1.
        Assert.Same(lamp.sprite, slots[1].image.sprite);
        slots[1].OnPointerDown(Pointer(PointerEventData.InputButton.Left));
        Assert.Equal(1, lamp_clicks);
        Assert.Null(inventory.active_inv_item);

        // saved, then a fresh start of the location restores both
        Storage.Instance.Save(false);
        Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
        Host.Reset();
        Application.persistentDataPath = save_dir;
        BuildScene();
        Host.Frame();
        // Ids come back in the order they were acquired: key first, then lamp.
        Assert.Equal(new[] { 1, 2 }, Storage.Instance.data.items_ids);
        Assert.Same(key, slots[0].data);
        Assert.Same(lamp, slots[1].data);
        Assert.True(new Condition("inventory", "2", 1).Test());
        Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
    }

    [Fact]
    public void InventoryConditionsCountWithStorageComparators()
    {
        BuildScene();
        Host.Frame();
        // With nothing held, a zero count passes under the null comparator.
        Assert.True(inventory.test(1, 0, null));
        inventory.addById(1, false);
        inventory.addById(1, false);
        // Two adds give a count of 2. Against 2: "eq" and "gte" pass and "lt" fails. Against 3:
        // "gte" fails and "lt" passes.
        Assert.True(inventory.test(1, 2, "eq"));
        Assert.True(inventory.test(1, 2, "gte"));
        Assert.False(inventory.test(1, 3, "gte"));
        Assert.True(inventory.test(1, 3, "lt"));
        Assert.False(inventory.test(1, 2, "lt"));
        // Item 2 is not held, yet an unrecognised comparator still passes.
        Assert.True(inventory.test(2, 5, "unknown"));
        // With no comparator given, a Condition passes at the exact count of 2.
        Assert.True(new Condition("inventory", "1", 2).Test());
    }

    [Fact]
    public void RemovingTheHeldItemPutsItBack()
    {
        BuildScene();
        Host.Frame();
        inventory.addById(1, false);
        inventory.addById(2, false);
        slots[0].OnPointerDown(Pointer(PointerEventData.InputButton.Left));
        Assert.Same(slots[0], inventory.active_inv_item);
        // Clicking the held slot again drops the item.
        slots[0].OnPointerDown(Pointer(PointerEventData.InputButton.Left));
        Assert.Null(inventory.active_inv_item);

        slots[0].OnPointerDown(Pointer(PointerEventData.InputButton.Left));
        // Removing the held item clears the hold. The bar closes the gap: the lamp moves into slot
        // 0 and slot 1 is hidden.
        new Reward("inventory", "1", -1).Claim();
        Assert.Null(inventory.active_inv_item);
        Assert.Same(lamp, slots[0].data);
        Assert.False(slots[1].gameObject.activeSelf);
    }
}
