/*
 * Lets a TextMeshPro label sit inside a ScrollRect without blocking it, and gives it a hover look.
 * The drag and scroll handlers pass each event unchanged to MainScroll. The hover methods swap the
 * text's font material between common and outline and turn the text white, saving the previous
 * color so the exit call can restore it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static UnityEngine.EventSystems.EventTrigger;

public class AZ_button : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
    public ScrollRect MainScroll;

    public void OnBeginDrag(PointerEventData eventData)
    {
        MainScroll.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        MainScroll.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        MainScroll.OnEndDrag(eventData);
    }
    public void OnScroll(PointerEventData data)
    {
        MainScroll.OnScroll(data);
    }

    public Material common;
    public Material outline;

    private TMP_Text m_TextComponent;
    private Color color;
    /// <summary>
    /// Every hover method reads m_TextComponent, so a TMP_Text must be on this same GameObject;
    /// exit should follow enter, since it restores whatever color enter saved.
    /// </summary>
    void Awake()
    {
        // Get a reference to the text component.
        m_TextComponent = GetComponent<TMP_Text>();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        m_TextComponent.fontSharedMaterial = outline;
        color = m_TextComponent.color;

        m_TextComponent.color = Color.white;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        m_TextComponent.fontSharedMaterial = common;
        m_TextComponent.color = color;
    }
    public void OnHover()
    {
        m_TextComponent.fontSharedMaterial = outline;
        color = m_TextComponent.color;

        m_TextComponent.color = Color.white;
    }
    public void OnHoverExit()
    {
        m_TextComponent.fontSharedMaterial = common;
        m_TextComponent.color = color;
    }
}
