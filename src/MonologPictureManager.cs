/*
 * Plays a monolog over a background picture taken from the dialog, revealing each part letter by
 * letter. startMonolog loads the dialog and its sprite, splits all replicas into parts of under
 * 125 visible characters, stores a callback and shows the first part. A click during a reveal
 * completes the text. A click after the reveal fires the show_next animation trigger, and
 * onHidePrev then dequeues and reveals the next part. When the queue runs out, Finish signals the
 * cutscene, runs the callback, reports the action finished and hides the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text.RegularExpressions;
using System.Text;
using Completed;

/// <summary>
/// Parameterless callback type, run by Finish when a picture monolog ends.
/// </summary>
public delegate void Func();

public class MonologPictureManager : Singleton<MonologPictureManager>
{

    public float speed_mult = 1;
    public GameObject textMesh;
    private string text_comp;
    
    public Image image;
    
    private Queue<string> text_parts = new Queue<string>();
    
    private RectTransform image_rect;

    public float wait_for_next = 5;

    private TextMeshProUGUI text_gui;
    private Animator anim;
    private AnimEvents anim_events;
    private bool isOpen;
    private bool return_control;
    private bool need_stop;
    private string last_text_part;
    private bool activated;
    private bool forced_skip;
    private bool cutscene_monolog;

    private float exit_code;
    private float cur_id;
    


    private Dialog dialog;

    private Func callback;

    private void Start() {
        text_gui = textMesh.GetComponent<TextMeshProUGUI>();
        anim = GetComponent<Animator>();
        anim_events = GetComponent<AnimEvents>();
        image_rect = image.gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Every click is acted on; there is no settings-menu check and no skippable gate.
    /// </summary>
    public void MakeUpdate() {
        if (Input.GetMouseButtonDown(0)) {
            skip_next();
        }
    }

    /// <summary>
    /// The sprite is fitted to a fixed height of 1024 with its aspect ratio kept: a 2048×1536
    /// sprite gets a width of 2048 × 1024 / 1536 ≈ 1365.3. Rotation is applied around z.
    /// background_scale, when present, gives x, y and z from its first three entries. image_rect
    /// comes from Start, so Start must run before this.
    /// </summary>
    public void loadDialog(TextAsset textAsset) {
        dialog = DialogConf.Instance.getDialogByName(textAsset);
        int image_height = 1024;
        Sprite sprite = DialogImagesStorage.Instance.find(dialog.background_image);

        image.sprite = sprite;
        float width = sprite.rect.width * image_height / sprite.rect.height;
        image_rect.sizeDelta = new Vector2(width, image_height);

        image_rect.transform.rotation = Quaternion.Euler(0, 0, dialog.background_rotation);

        if (dialog.background_scale != null) {
            image_rect.localScale = new Vector3(dialog.background_scale[0], dialog.background_scale[1], dialog.background_scale[2]);
        }
    }

    public string get_start_sprite_path() {
        return dialog.background_image;
    }

    public void onHidePrev() {
        text_gui.text = "";
        showReplica(true);
    }

    public void onShowNext() {
        
    }

    public void onShow() {
        
    }    
    
    public void onHide() {

    }

    /// <summary>
    /// Same flow as the speech bubble: first=false only starts the show_next transition, first=true
    /// dequeues and reveals the next part, and an empty queue finishes.
    /// </summary>
    public void showReplica(bool first=false) {
        if (text_parts.Count == 0) {
            Finish();
            return;
        }
        activated = false;
        if (!first) {
            anim.SetTrigger("show_next");
        } else {
            last_text_part = text_parts.Dequeue();
            show(Localization.tr(last_text_part));   
        }

    }

    
    public int get_length(string str) {
        return Regex.Replace(str, @"<#\w+>|<\/color>", "").Length;
    }

    /// <summary>
    /// Also breaks after ) and , and merges pieces while the visible total stays under MAX_LENGTH,
    /// with no exception for short pieces. For "Yes, of course." the pieces are "Yes," and " of
    /// course."; 4 + 11 &lt; 125, so they stay one part.
    /// </summary>
    public void devide_into_sentences(string text) {
        string pattern = @"[^\.\!\?\…\)\,]*[\.\!\?\…\)\,]*";
        MatchCollection matches = Regex.Matches(text, pattern);

        string cur_str = "";
        int MAX_LENGTH = 125;
        foreach(Match match in matches) {
            if (match.Length != 0 && match.Success) {
                // As in the speech version an empty part takes any match, so a first match of 125
                // or more visible characters stays whole instead of leaving an empty part.
                if (cur_str.Length == 0 || get_length(cur_str) + get_length(match.ToString()) < MAX_LENGTH) {
                    cur_str += match;
                } else {
                    text_parts.Enqueue(cur_str.Trim());
                    cur_str = match.ToString();
                }
            }
        }
        if (cur_str.Length > 0) {
            text_parts.Enqueue(cur_str.Trim());
        }

        if (matches.Count == 0) {
            text_parts.Enqueue(text);
        }
    }

    /// <summary>
    /// A two-stage skip keyed on forced_skip, which process sets when the reveal ends. During a
    /// reveal, the coroutine is stopped and the full localized part is shown at once; after the
    /// reveal, the call advances.
    /// </summary>
    public void skip_next() {
        if (forced_skip) {
            
            showReplica(false);
        } else {
            text_gui.text = Localization.tr(last_text_part);
            forced_skip = true;
            if (process_en != null) StopCoroutine(process_en);
        }
    }

    IEnumerator show_next(float next_link, float wait_time=5) {
        yield return new WaitForSeconds(wait_time);
        showReplica(false);    
    }

    private void init_monolog() {
        
        foreach(Replica item in dialog.dialog) {
            devide_into_sentences(Localization.tr(item.text));
        }

    }

    /// <summary>
    /// callback is stored before showReplica(true), because that call can reach Finish immediately
    /// when the dialog yields no parts.
    /// </summary>
    public void startMonolog(TextAsset textAsset, bool cutscene_monolog, Func callback) {
        this.cutscene_monolog = cutscene_monolog;

        loadDialog(textAsset);
        init_monolog();
        anim.SetBool("show", true);
        
        this.callback = callback;

        Singleton<CustomCursor>.Instance.setCursorLkm(cursor_priorities.ui_area);
        showReplica(true);
    }

    /// <summary>
    /// The cutscene event and the callback run before actionFinished and the cursor clear.
    /// </summary>
    private void Finish() {
        if (cutscene_monolog) {
            EventManager.TriggerEvent("cutscene_step_finished");
        }
        callback?.Invoke();
        Singleton<ActionsManager>.Instance.actionFinished();
        Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.ui_area);
        anim.SetBool("show", false);
    }

    IEnumerator process_en;
    IEnumerator process(string text, float cur_id) {


        text_gui.text = "";
        // A cur_id of 1 adds a one-second pause before the reveal begins.
        if (cur_id == 1) yield return new WaitForSeconds(1);

         // Starts as a non-terminator, so a leading space doesn't get the sentence pause.
         char prev_letter = 'o';

        int shown_length = 0;
        bool skip = false;

        // Characters from < to > are tag markup. They advance shown_length so the prefix keeps
        // whole tags, but they cause no update and no delay. The closing > itself counts as
        // visible and triggers one update.
        foreach(char letter in text.ToCharArray()) {

            if (letter == '<') {
                skip = true;
            }
            if (letter == '>') {
                skip = false;
            }

            shown_length++;
            if (!skip) {
                // Rebuilt on every step: the revealed prefix, then the rest wrapped in a fully
                // transparent colour. The rest has its colour tags stripped so they neither
                // recolour hidden letters nor close the wrapper early. The hidden text still
                // occupies its space in the layout.
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(text.Substring(0, shown_length));
                stringBuilder.Append("<color=#00000000>");
                stringBuilder.Append(Regex.Replace(text.Substring(shown_length), @"<#\w+>|<\/color>", ""));
                stringBuilder.Append("</color>");
                text_gui.text = stringBuilder.ToString();
                // Delays scale with 1 / speed_mult: 0.15 s after a comma, 0.3 s for a space after
                // . or !, and 0.035 s otherwise. At speed_mult 2, a plain letter takes 0.0175 s.
                if (letter == ',') {
                    yield return new WaitForSeconds(0.15f / speed_mult);
                } else if (letter == ' ' && prev_letter == '.' || letter == ' ' && prev_letter == '!') {
                    yield return new WaitForSeconds(0.3f / speed_mult);
                } else {
                    yield return new WaitForSeconds(0.035f / speed_mult);    
                }
                prev_letter = letter;
            }
        }

        // Reached only when the reveal was not cut short; it marks the part complete so the next
        // click advances.
        forced_skip = true;
        activated = false;
    }

    private void show(string text, float cur_id=0) {
        if (!activated) {
            forced_skip = false;
            activated = true;
            process_en = process(text, cur_id);
            StartCoroutine(process_en);
        }
    }
}
