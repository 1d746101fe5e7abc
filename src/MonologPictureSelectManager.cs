/*
 * Shows a choice screen with an optional picture, angel and demon texts, and one numbered button
 * per listed choice. selectChoice fills in the texts and picture, stores the choices and builds
 * the buttons by cloning a template under the template's own parent. Clicking an enabled button
 * runs onSelect, which destroys all buttons, hides the screen and reports the action finished; it
 * then invokes that choice's event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Completed;
using System.Linq;

/// <summary>
/// One option. conditions decide whether it is listed at all, and disabled_conditions decide
/// whether it can be clicked; text is localized when it is shown.
/// </summary>
[System.Serializable]
public class ChoiceActionEl {
    public string text;
    public UnityEngine.Events.UnityEvent event_;
    public Condition[] conditions;
    public Condition[] disabled_conditions;
}

public class MonologPictureSelectManager : Singleton<MonologPictureSelectManager>
{
    public Image image;
    public GameObject choice_example;
    public TextMeshProUGUI textMeshAngel;
    public TextMeshProUGUI textMeshDemon;
    private Animator anim;
    private RectTransform image_rect;

    List<GameObject> choices_obj = new List<GameObject>();

    Color32 normal_color = new Color32(202, 202, 202, 255);
    Color32 disabled_color = new Color32(52, 52, 52, 255);

    ChoiceActionEl[] choices;
    ChoiceAction choice_action;

    private void Start() {
        image_rect = image.gameObject.GetComponent<RectTransform>();
        anim = GetComponent<Animator>();
    }

    public void create_choices() {
        int id = 1;
        var parent = choice_example.transform.parent;

        // Numbering counts only listed choices: if the second of three is filtered out, the third
        // is shown as 2.
        foreach (var choice in choices.Where(choice => Condition.Test(choice.conditions))) {
            // Failing disabled_conditions greys the entry, appends a localized note and turns its
            // Button off, instead of hiding the entry.
            bool disabled = !Condition.Test(choice.disabled_conditions);

            GameObject obj = GameObject.Instantiate(choice_example);
            GameObject text = obj.transform.Find("TextMeshPro").gameObject;

            string fix_text = disabled ? Localization.tr("(у меня нет нужных вещей)") : "";
            
            text.GetComponent<TextMeshProUGUI>().text = id + ". " + Localization.tr(choice.text) + " " + fix_text;
            text.GetComponent<TextMeshProUGUI>().color = disabled ? disabled_color : normal_color;
            
            obj.SetActive(true);
            // SetParent keeps world transforms by default, so the scale is reset to one further
            // down.
            obj.transform.SetParent(parent);

            Button to_click = text.GetComponent<Button>();
            if (!disabled) {
                // onSelect runs first, so the buttons are already destroyed and choices cleared
                // when the event fires; the lambda keeps its own reference to the choice.
                to_click.onClick.AddListener(delegate {
                    onSelect();
                    choice.event_?.Invoke();
                });
            } else {
                to_click.enabled = false;
            }

            obj.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
            choices_obj.Add(obj);
            id++;
        }
    }

    /// <summary>
    /// choice_action must be set before setText reads it, and choices must be set before
    /// create_choices enumerates them.
    /// </summary>
    public void selectChoice(ChoiceActionEl[] choices, Sprite sprite, ChoiceAction choice_action) {
        this.choice_action = choice_action;
        setText();
        setSprite(sprite);
        this.choices = choices;
        anim.SetBool("show", true);
        create_choices();

        Singleton<CustomCursor>.Instance.setCursorLkm(cursor_priorities.ui_area);
    }


    public void setText() {
        textMeshAngel.text = Localization.tr(choice_action.angel_text);
        textMeshDemon.text = Localization.tr(choice_action.demon_text);
    }

    /// <summary>
    /// A null sprite hides the image; otherwise the image is shown at the sprite's native pixel
    /// size.
    /// </summary>
    public void setSprite(Sprite sprite) {
        image.enabled = sprite != null;
        if (sprite == null) return;
        image.sprite = sprite;
        image_rect.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
    }

    public void onSelect() {
        clear_choices();
        choices = null;

        anim.SetBool("show", false);
        Singleton<ActionsManager>.Instance.actionFinished();
        Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.ui_area);
    }

    /// <summary>
    /// Listeners are removed from each clone's button before the clone is destroyed.
    /// </summary>
    public void clear_choices() {
        foreach (var choice in choices_obj) {
            Button to_click = choice.transform.Find("TextMeshPro").gameObject.GetComponent<Button>();
            if (to_click != null) {
                to_click.onClick.RemoveAllListeners();
            }
            Destroy(choice);
        }
        choices_obj.Clear();
    }
}
