/*
 * A UI inventory slot that shows an item's sprite sized to fit, forwards hover and clicks to
 * InventoryManager, and can play a looping shake. Enter and click handlers do nothing while
 * ActionsManager reports an active action, a current action or a cutscene. The "action_finished"
 * event calls onActionFinished, which re-enters the item if the pointer stayed on it, so hover
 * state comes back after the action. ItemTriggers pairs item data with a UnityEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Cinemachine;

public class InventoryItem : MonoBehaviour,
                            IPointerEnterHandler,
                            IPointerExitHandler,
                            IDragHandler,
                            IPointerDownHandler
{
    [HideInInspector]
    public Image image;
    Sprite prev_image;

    [HideInInspector]
    public RectTransform rect;
    public ItemData data;


    public bool entered; // if the mouse stayed on item

    InventoryManager inventoryManager;

    Vector3 mOffset;

    /// <summary>
    /// Holds the running shake coroutine so stop_shake can stop that same instance.
    /// </summary>
    IEnumerator process_en;

    void Awake()
    {
        image = GetComponent<Image>();
        rect = GetComponent<RectTransform>();
        inventoryManager = Singleton<InventoryManager>.Instance;

        EventManager.StartListening("action_finished", onActionFinished);
    }

    void rotate(float angle, float time)
    {
        Vector3 rotation = new Vector3(0, 0, angle);
        iTween.RotateAdd(gameObject, rotation, time);
    }

    void Start()
    {
    }

    /// <summary>
    /// An optional sprite is swapped in for the shake, and the previous one is kept in prev_image
    /// for stop_shake to restore.
    /// </summary>
    public void start_shake(Sprite img = null)
    {
        if (img != null)
        {
            prev_image = image.sprite;
            image.sprite = img;
        }
        process_en = process();
        StartCoroutine(process_en);
    }

    /// <summary>
    /// Only the sprite is restored; the rotation stays wherever the iTween calls last left it.
    /// </summary>
    public void stop_shake()
    {
        if (prev_image != null)
        {
            image.sprite = prev_image;
            prev_image = null;
        }
        if (process_en == null)
        {
            return;
        }
        StopCoroutine(process_en);
    }

    /// <summary>
    /// The first tilt of -2 degrees lets each later +4/-4 swing move between -2 and +2, so the
    /// shake is centred on zero when starting from zero.
    /// </summary>
    IEnumerator process()
    {
        float time = 0.05f;
        float amount = 4;

        rotate(-amount/2, time);
        yield return new WaitForSeconds(time);
            
        //loop
        while (true)
        {
            // Ten pairs of 0.05 s swings make about one second of shaking per burst.
            for (int i = 0; i < 10; i++)
            {
                rotate(amount, time);
                yield return new WaitForSeconds(time);

                rotate(-amount, time);
                yield return new WaitForSeconds(time);
            }
            //reset angle to the first tilt, so later cycles swing around zero too
            iTween.RotateTo(gameObject, new Vector3(0, 0, -amount/2), time);
            // Pauses 0.5 s, ten times the swing time, before the next burst.
            yield return new WaitForSeconds(time * 10);
        }
    }

    void onActionFinished()
    {
        if (entered)
        {
            inventoryManager.EnterItem(this, data.type == item_type.clickable);
        }
    }

    /// <summary>
    /// Right click only shows the description, if one exists. A clickable item clears its hover
    /// state and cursor, fires its own event and ends the custom action instead of going through
    /// inventoryManager.click.
    /// </summary>
    public void OnPointerDown(PointerEventData data)
    {
        ActionsManager a_m = Singleton<ActionsManager>.Instance;

        if (a_m.actionActive || a_m.haveCurAction() || a_m.cutscene_active) { return; }


        if (data.button == PointerEventData.InputButton.Right)
        {
            if (this.data.description != null)
            {
                inventoryManager.show_desc(this.data.description);
            }
            return;
        }
          
        if (this.data.type == item_type.clickable)
        {
            entered = false;

            Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.inventory_zone);
            inventoryManager.ExitItem(this, this.data.type == item_type.clickable);
             
            inventoryManager.TriggerEvent(this.data.onClickEvent);
            Singleton<ActionsManager>.Instance.exitCustomAction();

            return;
        }

        inventoryManager.click(this,data);
    }
        
    public void OnPointerEnter(PointerEventData data)
    {
        ActionsManager a_m = Singleton<ActionsManager>.Instance;
        if (a_m.actionActive || a_m.haveCurAction() || a_m.cutscene_active) { return; }

        entered = true;
        inventoryManager.EnterItem(this, this.data.type == item_type.clickable);
    }

    /// <summary>
    /// Exit is not blocked by an active action, so leaving the item always clears entered and its
    /// hover state.
    /// </summary>
    public void OnPointerExit(PointerEventData data)
    {
        entered = false;
        inventoryManager.ExitItem(this, this.data.type == item_type.clickable);
    }

    public void OnDrag(PointerEventData data)
    {
    }

    public void update_data(ItemData data)
    {
        // Data with the same id as the current data is ignored, so the sprite and size are only
        // rebuilt on a real change; null always passes and clears the sprite.
        if(this.data != null && data != null && this.data.id == data.id) { return; }
        this.data = data;
        update_ui();
    }

    private void update_ui()
    {
        if(data != null)
        {
            image.sprite = data.sprite;
            update_size();
        }else
        {
            image.sprite = null;
        }
    }

    /// <summary>
    /// Fits the sprite into a 239 by 256 box keeping its aspect ratio. Example: a 512x256 sprite
    /// gives width 512 at height 256, which is capped to width 239 and height 119.5.
    /// </summary>
    private void update_size()
    {
        float height = 256;
        float width = height * image.sprite.rect.width / image.sprite.rect.height;
        if(width > 239)
        {
            width = 239;
            height = width * image.sprite.rect.height / image.sprite.rect.width;
        }
        rect.sizeDelta = new Vector2(width, height);
    }
}

/// <summary>
/// Serializable so that pairs of item data and a UnityEvent can be edited in the inspector.
/// </summary>
[System.Serializable]
public class ItemTriggers
{
    public ItemData data;
    public UnityEngine.Events.UnityEvent event_;
}
