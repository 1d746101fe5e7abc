/*
 * Shows a spoken monolog as a text bubble, one part at a time, with optional lip-sync.
 * startMonolog loads a dialog, splits every replica into parts of about 60 visible characters held
 * in a queue, and shows the first part. The process coroutine displays a part, drives lip-sync and
 * calls skip_next after wait_before_next_replica seconds. Clicks from MakeUpdate also end in
 * skip_next. skip_next calls showReplica(false), which only fires the show_next animation trigger;
 * the next part is dequeued in onHidePrev, and clicks count again only after onShowNext. Once the
 * queue is empty, Finish releases the cursor, reports the action or cutscene step as done and
 * hides the bubble.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text.RegularExpressions;
using Completed;


public class MonologManager : MonoBehaviour
{
    public float speed_mult = 1;
    public GameObject textMesh;
    private string text_comp;

    private Queue<string> text_parts = new Queue<string>();
    /// <summary>
    /// Horizontal margin, in world units, that fix_position keeps between the bubble and each
    /// camera edge.
    /// </summary>
    private float text_size = 5;
 
    private BoxCollider2D camera_border;

    public float wait_for_next = 5;
    
    /// <summary>
    /// Captured in Start. fix_position returns here before clamping, so repeated monologs start
    /// from the same spot instead of drifting.
    /// </summary>
    public Vector3 init_pos;
    private TextMeshPro text_gui;
    private Animator anim;
    private AnimEvents anim_events;
    private bool isOpen;
    private bool return_control;
    private bool cutscene_monolog;
    private bool need_stop;
    private string last_text_part;
    private bool activated;
    private bool forced_skip;
    private bool self_deactivate;
    private float self_deactive_time = 2;
    /// <summary>
    /// Visible-character budget for one part in devide_into_sentences, and the reference length for
    /// lip-sync timing.
    /// </summary>
    private int max_characters = 60;
    /// <summary>
    /// Seconds a part that is not self-deactivating stays on screen before it advances; lip-sync
    /// takes only a share of this time.
    /// </summary>
    private float wait_before_next_replica = 5;

    private float exit_code;
    private float cur_id;
    public GameObject lipsing;
    public Ilipsing lipsingManager;

    private Dialog dialog;

    private void Start() {
        init_pos = transform.localPosition;

        if (lipsing != null) {
            lipsingManager = lipsing.GetComponent<Ilipsing>();
        }

        text_gui = textMesh.GetComponent<TextMeshPro>();
        anim = GetComponent<Animator>();
        anim_events = GetComponent<AnimEvents>();
    }
    /// <summary>
    /// Gates click skipping in MakeUpdate. It is cleared when a monolog starts and while the
    /// show_next transition runs, and set again by onShowNext.
    /// </summary>
    bool skippable = false;

    /// <summary>
    /// While true, process shows the text without starting lip-sync.
    /// </summary>
    bool disabled = false;

    /// <summary>
    /// Also stops the running display coroutine, so the part on screen no longer advances by itself
    /// until a click or another skip_next.
    /// </summary>
    public void disable_lipsing() {
        disabled = true;
        if (process_en != null) StopCoroutine(process_en);
        lipsingManager?.stop_lipsing();
    }

    public void enable_lipsing() {
        disabled = false;
    }

    /// <summary>
    /// Clicks are ignored while the settings menu is active, and also until skippable is set.
    /// </summary>
    public void MakeUpdate() {
        if (Singleton<SettingsMenuManager>.Instance.active) {
            return;
        }

        if (Input.GetMouseButtonDown(0) && skippable) {
            skip_next();
        }
    }

    public void loadDialog(TextAsset textAsset) {
        dialog = DialogConf.Instance.getDialogByName(textAsset);
    }

    public void onHidePrev() {
        text_gui.text = "";
        showReplica(true);
    }

    public void onShowNext() {
        skippable = true;
    }

    /// <summary>
    /// first=false only starts the show_next transition; first=true dequeues and displays the next
    /// part. An empty queue ends the monolog in either case. activated is reset so that show can
    /// start a fresh coroutine.
    /// </summary>
    public void showReplica(bool first=false) {
        if (text_parts.Count == 0) {
            Finish();
            return;
        }
        activated = false;
        
        if (!first) {
            skippable = false;
            anim.SetTrigger("show_next");
        } else {
            last_text_part = text_parts.Dequeue();
            show(Localization.tr(last_text_part));   
        }
    }

    /// <summary>
    /// Counts visible characters by stripping colour tags such as &lt;#ff0000&gt; and
    /// &lt;/color&gt;; any other rich-text tags still count.
    /// </summary>
    public int get_length(string str) {
        return Regex.Replace(str, @"<#\w+>|<\/color>", "").Length;
    }

    /// <summary>
    /// Cuts text into sentence-like pieces, each running up to and including a run of . ! ? or …,
    /// and greedily merges them into queued parts. A piece joins the current part if the part is
    /// empty, the piece has fewer than 3 visible characters, or the combined length stays under
    /// max_characters. Example: "Hello there. How are you?" gives pieces of 12 and 13 characters;
    /// 12 + 13 = 25 &lt; 60, so they form one part.
    /// </summary>
    public void devide_into_sentences(string text) {
        string pattern = @"[^\.\!\?\…]*[$\.\!\?\…]*";
        MatchCollection matches = Regex.Matches(text, pattern);

        string cur_str = "";
        foreach(Match match in matches) {
            // The pattern also matches empty strings, and those are skipped here.
            if (match.Length != 0 && match.Success) {
                int length = get_length(match.ToString());
                if (cur_str.Length == 0 || length < 3 || get_length(cur_str) + length < max_characters) {
                    cur_str += match;
                } else {
                    text_parts.Enqueue(cur_str.Trim());
                    cur_str = match.ToString();
                }
            }
        }

        // Flushes the last part, which the loop never enqueues itself.
        if (cur_str.Length > 0) {
            text_parts.Enqueue(cur_str.Trim());
        }

        if (matches.Count == 0) {
            text_parts.Enqueue(text);
        }
    }

    /// <summary>
    /// Cancels the pending display coroutine and lip-sync before advancing, so a click and the
    /// timer can't both advance the same part.
    /// </summary>
    public void skip_next() {
        if (process_en != null) StopCoroutine(process_en);
        lipsingManager?.stop_lipsing();
        showReplica(false);
    }

    IEnumerator show_next(float next_link, float wait_time=5) {
        yield return new WaitForSeconds(wait_time);
        showReplica(false);    
    }

    /// <summary>
    /// Drops every queued part so that Finish runs at once, with its cursor, action and cutscene
    /// notifications.
    /// </summary>
    public void forced_close() {
        if (process_en != null) StopCoroutine(process_en);
        lipsingManager?.stop_lipsing();
        text_parts.Clear();
        Finish();
    }

    /// <summary>
    /// Adds to text_parts without clearing it. The queue is emptied only by showing every part or
    /// by forced_close.
    /// </summary>
    private void init_monolog() {
        foreach(Replica item in dialog.dialog) {
            devide_into_sentences(Localization.tr(item.text));
        }

    }

    /// <summary>
    /// Stores the flags that Finish reads before any part is shown, because an empty dialog
    /// finishes inside showReplica(true). Self-deactivating monologs leave the cursor untouched and
    /// don't report the action as finished.
    /// </summary>
    public void startMonolog(TextAsset textAsset, bool cutscene_monolog=false, bool self_deactivate=false, float self_deactive_time=2) {
        skippable = false;
        fix_position();
        if (need_stop) {
            EventManager.TriggerEvent("potata_stop");
            need_stop = true;
        }
        this.self_deactivate = self_deactivate;
        this.self_deactive_time = self_deactive_time;

        this.cutscene_monolog = cutscene_monolog;
        loadDialog(textAsset);
        init_monolog();
        anim.SetBool("show", true);
        
        if (!self_deactivate) {
            Singleton<CustomCursor>.Instance.setCursorLkm(cursor_priorities.monolog);
        }
        showReplica(true);
    }

    /// <summary>
    /// Resets to init_pos, then clamps world x to the orthographic camera bounds inset by
    /// text_size. With bounds from -10 to 10 and text_size 5, an x of 8 becomes 5; y and z keep
    /// their values.
    /// </summary>
    private void fix_position() {
        transform.localPosition = init_pos;

        Vector3 pos = transform.position;
        Bounds cam_bounds = CameraUtils.OrthographicBounds();
        float left_x = cam_bounds.min.x + text_size;
        float right_x = cam_bounds.max.x - text_size;
        float clamped = Mathf.Clamp(transform.position.x, left_x, right_x);
        transform.position = new Vector3(clamped, pos.y, pos.z);
    }

    /// <summary>
    /// The cursor is cleared in every case, but actionFinished is reported only for monologs that
    /// were not self-deactivating, which matches startMonolog.
    /// </summary>
    private void Finish() {
        Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.monolog);
        if (!self_deactivate) {
            Singleton<ActionsManager>.Instance.actionFinished();
        }

        if (cutscene_monolog) {
            EventManager.TriggerEvent("cutscene_step_finished");
        }
        anim.SetBool("show", false);
    }

    /// <summary>
    /// Lip-sync lasts a share of wait_before_next_replica / 1.3 (about 3.85 s at the default of 5),
    /// in proportion to the raw text length over max_characters. A 30-character part gets 30 / 60 ×
    /// 3.85 ≈ 1.92 s; any part over 60 characters gets the full 3.85 s. Tags count toward this
    /// length.
    /// </summary>
    private float get_stop_lipsing_time(string text) {
        float normal_time = wait_before_next_replica / 1.3f;
        if (text.Length > max_characters) {
            return normal_time;
        }
        return text.Length / (float)max_characters * normal_time;
    }

    IEnumerator process_en;
    /// <summary>
    /// Shows the whole part at once. A self-deactivating part advances after self_deactive_time.
    /// Any other part stops lip-sync at the computed time and then waits out the remainder, so it
    /// lasts wait_before_next_replica seconds in total.
    /// </summary>
    IEnumerator process(string text, float cur_id) {
        if (!disabled) {
            lipsingManager?.start_lipsing();
        }

        text_gui.text = "";

        text_gui.text=text;
        forced_skip = true;
        activated = false;

        if (self_deactivate) {
            yield return new WaitForSeconds(self_deactive_time);
            skip_next();
        } else {
            float stop_lipsing_time = get_stop_lipsing_time(text);
            yield return new WaitForSeconds(stop_lipsing_time);
            lipsingManager?.stop_lipsing();
            yield return new WaitForSeconds(wait_before_next_replica - stop_lipsing_time);
            skip_next();
        }
    }

    /// <summary>
    /// activated keeps a second coroutine from starting for the same part. process_en is kept so
    /// that skip_next, forced_close and disable_lipsing can stop it.
    /// </summary>
    private void show(string text, float cur_id=0) {
        if (!activated) {
            forced_skip = false;
            activated = true;
            process_en = process(text, cur_id);
            StartCoroutine(process_en);
        }
    }
}
