/*
 * Runs a puzzle where the player picks a wire by its button and plugs it into a hole. Two
 * dictionaries mirror each other, hole to wire and wire to hole, so a wire sits in at most one
 * hole and a hole holds at most one wire. Each change to a pairing is followed by the solution
 * controller's check on the affected hole. selected_wire holds at most one wire at a time, and the
 * custom cursor follows that state. A timer adds up open time across sessions and shows the skip
 * button once the total passes five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WirePuzzle : Singleton<WirePuzzle>
{
    public WirePuzzleVariantMain[] variants;
    public Reward[] rewards;
    public Reward[] achievment_reward;
    /// <summary>
    /// Maps each wire to its hole; it must stay in step with wire_area_button_dict, which
    /// WirePuzzleSlot reads directly.
    /// </summary>
    Dictionary<WirePuzzleVariantMain, WireAreaDetector> wire_button_area_dict = new Dictionary<WirePuzzleVariantMain, WireAreaDetector>();
    public Dictionary<WireAreaDetector, WirePuzzleVariantMain> wire_area_button_dict = new Dictionary<WireAreaDetector, WirePuzzleVariantMain>();
    public GameObject skip_button;
    public AudioClip put_in;
    public AudioClip put_out;
    public AudioClip put_error;

    CustomCursor cursor;
    Animator anim;
    public UnityEvent event_;

    WirePuzzleVariantMain selected_wire;
    WirePuzzleSolutionController solCon;

    float show_skip_time = 5f;
    float open_time;
    float close_time;
    float spend_time;
    bool skip_show = false;

    IEnumerator timer_process_en;

    /// <summary>
    /// Closes the puzzle before granting the rewards.
    /// </summary>
    public void win() {
        exit();
        claim_reward();
    }
    void Start()
    {
        anim = GetComponent<Animator>();
        solCon = Singleton<WirePuzzleSolutionController>.Instance;
        cursor = Singleton<CustomCursor>.Instance;
        init_dict();
        skip_button.SetActive(false);
    }
    public void init_dict() {
        foreach (WirePuzzleVariantMain variant in variants) {
            variant.init_dict();
        }
    }
    /// <summary>
    /// Switches the wire in hand. The previous wire is only deselected, not unplugged, and the
    /// cursor takes the new wire's color.
    /// </summary>
    public void wire_button_clicked(WirePuzzleVariantMain wire) {
        if (selected_wire != null) {
            selected_wire.deselect();
        }
        selected_wire = wire;
        wire.select();
        cursor.setCursorWire(wire.color, true, cursor_priorities.ui_active_element);
    }
    public bool isAreaBusy(WireAreaDetector area) {
        return wire_area_button_dict.ContainsKey(area);
    }

    public bool isWireBusy(WirePuzzleVariantMain wire)
    {
        return wire_button_area_dict.ContainsKey(wire);
    }
    
    /// <summary>
    /// Clicking the hole the held wire already occupies drops the selection and leaves the wire
    /// plugged. A hole the held wire cannot reach plays the error sound. Any other hole takes the
    /// held wire and displaces its occupant. With nothing held, clicking an occupied hole picks up
    /// its wire.
    /// </summary>
    public void wire_area_clicked(WireAreaDetector area) {
        WirePuzzleVariantMain prev_wire = null;
        bool isBusy = isAreaBusy(area);
        if (isBusy) wire_area_button_dict.TryGetValue(area, out prev_wire);

        if (selected_wire != null){
            if (prev_wire == selected_wire) {
                selected_wire.deselect();
                selected_wire = null;
                cursor.clearCursor(cursor_priorities.ui_active_element);
                return;
            }
            if (!selected_wire.check(area)) {
                SoundManager.Instance.PlaySingle(put_error);
                return;
            }
            SoundManager.Instance.PlaySingle(put_in);
            show_wire(area, prev_wire);
            return;
        }
        if (isBusy) wire_button_clicked(prev_wire);
    }
    /// <summary>
    /// The order matters. The displaced wire returns to its button first. The held wire then leaves
    /// its old hole, which is checked so the solution sees it empty. The new pairing is stored in
    /// both dictionaries before the new hole is checked.
    /// </summary>
    public void show_wire(WireAreaDetector area, WirePuzzleVariantMain prev_wire) {
        if (prev_wire != null)
        {
            prev_wire.set_area();
            wire_area_button_dict.Remove(area);
            wire_button_area_dict.Remove(prev_wire);
        }
        selected_wire.deselect();
        if (wire_button_area_dict.ContainsKey(selected_wire)) {
            WireAreaDetector prev_selected_area = wire_button_area_dict[selected_wire];
            wire_area_button_dict.Remove(prev_selected_area);
            wire_button_area_dict.Remove(selected_wire);
            solCon.check(prev_selected_area);
        }
        wire_area_button_dict.Add(area, selected_wire);
        wire_button_area_dict.Add(selected_wire, area);
        selected_wire.set_area(area);
        selected_wire.deselect();
        cursor.setCursorHand(cursor_priorities.ui_active_element);
        // Plugging a wire ends holding it, and the cursor has already returned to the hand.
        selected_wire = null;
        solCon.check(area);
    }
    /// <summary>
    /// Called each frame through WirePuzzleAction. A right click returns the held wire to its
    /// button; it frees the hole and plays the unplug sound only if the wire was plugged.
    /// </summary>
    public void MakeUpdate() {

        if (Input.GetMouseButtonDown(1))
        {
            if (selected_wire != null) {
                if (wire_button_area_dict.ContainsKey(selected_wire))
                {
                    WireAreaDetector prev_selected_area = wire_button_area_dict[selected_wire];
                    wire_area_button_dict.Remove(prev_selected_area);
                    wire_button_area_dict.Remove(selected_wire);
                    SoundManager.Instance.PlaySingle(put_out);
                    solCon.check(prev_selected_area);
                }
                selected_wire.set_area();
                selected_wire.deselect();
                cursor.clearCursor(cursor_priorities.ui_active_element);
            }
            selected_wire = null;
        }
    }
    /// <summary>
    /// With nothing held, an occupied hole shows the hand. Over a hole the held wire fits,
    /// setWireSelected(false) changes the wire cursor, and hover exit restores it with true.
    /// </summary>
    public void wire_area_hover(WireAreaDetector area) {
        if (selected_wire == null && isAreaBusy(area))
        {
            cursor.setCursorHand(cursor_priorities.ui_active_element);
        }
        if (selected_wire != null && selected_wire.check(area)) {
            cursor.setWireSelected(false);
        }
    }
    public void wire_area_hover_exit(WireAreaDetector area) {
        if (selected_wire == null && isAreaBusy(area))
        {
            cursor.clearCursor(cursor_priorities.ui_active_element);
        }
        if (selected_wire != null && selected_wire.check(area))
        {
            cursor.setWireSelected(true);
        }
    }
    /// <summary>
    /// The hand appears only over buttons of unplugged wires, yet hover exit clears the cursor for
    /// any button while nothing is held.
    /// </summary>
    public void wire_button_hover(WirePuzzleVariantMain variant)
    {
        if (selected_wire == null && !isWireBusy(variant))
        {
            cursor.setCursorHand(cursor_priorities.ui_active_element);
        }
    }
    public void wire_button_hover_exit(WirePuzzleVariantMain variant) {
        if (selected_wire == null)
        {
            cursor.clearCursor(cursor_priorities.ui_active_element);
        }
    }
    public void start_puzzle() {
        anim.SetBool("open", true);
        cursor.setCursorPointer(cursor_priorities.ui_area, false);
        start_timer();
    }
    IEnumerator timer_process() {
        while(true) {
            yield return new WaitForSeconds(1);
            check_timer();
        }
    }
    /// <summary>
    /// The total is this session's elapsed time plus spend_time from earlier sessions. With 3 s
    /// spent before and 2.5 s now, 5.5 &gt; 5 shows the skip button and stops the coroutine, and
    /// after that start_timer returns at once.
    /// </summary>
    void check_timer() {
        
        float sum_time = Time.time - open_time + spend_time;
        Debug.Log("sum_time - " + sum_time);
        if (Time.time - open_time + spend_time > show_skip_time)
        {
            skip_show = true;
            skip_button.SetActive(true);
            stop_timer();
        }
    }
    /// <summary>
    /// open_time marks the start of the session that check_timer and stop_timer measure.
    /// </summary>
    public void start_timer() {
        if (skip_show) {
            return;
        }
        open_time = Time.time;
        timer_process_en = timer_process();
        StartCoroutine(timer_process_en);
    }
    /// <summary>
    /// Adds the length of this session to spend_time before stopping the coroutine.
    /// </summary>
    public void stop_timer() {
        spend_time += Time.time - open_time;
        if (timer_process_en != null)
        {
            StopCoroutine(timer_process_en);
        }
    }
    /// <summary>
    /// Asks for confirmation, and on confirm shows hint 3 through the hints singleton.
    /// </summary>
    public void confirm_exit()
    {
        Singleton<Confirmer>.Instance.show_confirmer("Хотите пропустить задачку?", delegate
        {
            Singleton<MashaHints>.Instance.show_hint(3);
        }, null, null, null);
    }
    /// <summary>
    /// Plugged wires stay where they are; only the wire in hand returns to its button, freeing
    /// the hole it was taken from. The timer stops so closed time is not counted.
    /// </summary>
    public void exit() {
        // Listeners and ActionsManager are notified before the cursor and wire state are reset.
        event_?.Invoke();
        
        Singleton<ActionsManager>.Instance.actionFinished();
        cursor.clearCursor(cursor_priorities.ui_area);
        cursor.clearCursor(cursor_priorities.ui_active_element);

        if (selected_wire != null) {
            if (wire_button_area_dict.TryGetValue(selected_wire, out WireAreaDetector prev_area)) {
                wire_area_button_dict.Remove(prev_area);
                wire_button_area_dict.Remove(selected_wire);
                solCon.check(prev_area);
            }
            selected_wire.set_area();
            selected_wire.deselect();
        }
        selected_wire = null;
        anim.SetBool("open", false);
        stop_timer();
    }
    public void claim_reward() {
        Reward.Claim(rewards);
    }
    public void claim_achievment()
    {
        Reward.Claim(achievment_reward);
    }
}
