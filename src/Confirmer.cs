/*
 * Runs one yes/no dialog. show_confirmer fills in localized texts, stores the two callbacks,
 * raises the animator's show flag and sets the confirmer cursor. confirm or decline then runs the
 * matching callback before hiding the dialog and clearing that cursor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class Confirmer : Singleton<Confirmer>
{
    public TextMeshProUGUI confirm_text_obj;
    public TextMeshProUGUI decline_text_obj;
    public TextMeshProUGUI message_text_obj;

    public Animator anim;

    string decline_text;
    string confirm_text;

    Func onConfirm;
    Func onDecline;

    // Start is called before the first frame update
    public void Start()
    {
        // The button texts present at start become the defaults used when show_confirmer gets null
        // or empty texts.
        confirm_text = confirm_text_obj.text;
        decline_text = decline_text_obj.text;
    }

    /// <summary>
    /// A new call replaces the callbacks of any dialog still open, so only the latest pair runs.
    /// </summary>
    public void show_confirmer(string message, Func onConfirm, Func onDecline = null, string confirm_text=null, string decline_text=null)
    {
        if (!string.IsNullOrEmpty(confirm_text))
        {
            confirm_text_obj.text = Localization.tr(confirm_text);
        } else
        {
            confirm_text_obj.text = Localization.tr(this.confirm_text);
        }

        if (!string.IsNullOrEmpty(decline_text))
        {
            decline_text_obj.text = Localization.tr(decline_text);
        }
        else
        {
            decline_text_obj.text = Localization.tr(this.decline_text);
        }

        message_text_obj.text = Localization.tr(message);

        this.onConfirm = onConfirm;
        this.onDecline = onDecline;

        anim.SetBool("show", true);
        CustomCursor.Instance.setCursorPointer(cursor_priorities.confirmer);
    }

    public void confirm() {
        // The callback runs before the dialog closes. Both callbacks stay stored after the choice.
        onConfirm?.Invoke();
        onMakeChoice();
    }

    public void decline() {
        onDecline?.Invoke();
        onMakeChoice();
    }

    public void onMakeChoice() {
        CustomCursor.Instance.clearCursor(cursor_priorities.confirmer);
        anim.SetBool("show", false);
    }
}
