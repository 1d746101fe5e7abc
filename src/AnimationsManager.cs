/*
 * Drives a character's Spine skeletons. It keeps several skeleton objects keyed by name and shows
 * one at a time. Body animations play on track 0, lip frames on track 1 and the headphone pose on
 * track 2. Each play call sets a state (idle, walk, action or a cutscene variant) and the last
 * animation name. The Complete and user-event handlers are bound to whichever skeleton is active,
 * and they read that state and name to return to idle, announce a finished cutscene step or run
 * callbacks. Start must run init_anim before setAnimObj, because the lookup dictionary is filled
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;


public class AnimationsManager : Singleton<AnimationsManager>, Ilipsing {

    public SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Every entry whose event_name equals a fired Spine user event is invoked, so entries with the
    /// same name all run.
    /// </summary>
    public CustomEvent[] events_;
    /// <summary>
    /// Each entry's obj_name becomes a key in anim_dict, and init_anim throws on a repeated name.
    /// </summary>
    public MainCharAnim[] anim_list;

    /// <summary>
    /// idle_start plays this instead of "idle" whenever it is anything other than the empty string.
    /// </summary>
    public string force_idle_anim;

    /// <summary>
    /// Lip frames are played once each on track 1, and the first entry doubles as the rest frame
    /// that stop_lipsing sets.
    /// </summary>
    public string[] lips_names = {
         "lipsing_1",
         "lipsing_2",
         "lipsing_3",
         "lipsing_4"
    };

    private MeshRenderer mesh;
    private Dictionary<string, MainCharAnim> anim_dict = new Dictionary<string, MainCharAnim>();
    /// <summary>
    /// The Complete handler reads this to decide whether a finished animation returns to idle or
    /// ends a cutscene step.
    /// </summary>
    private AnimState anim_sate = AnimState.idle;

    private Spine.AnimationState animationState;
    private Skeleton skeleton;
    private string targetEventName = "onGet";
    /// <summary>
    /// Completed animations are compared against this name, so Complete events from the lip and
    /// headphone tracks, or from a replaced animation, are ignored.
    /// </summary>
    private string lastAnimName = "";
    /// <summary>
    /// OnUserDefinedEvent runs this each time targetEventName fires, until another perform call
    /// replaces or clears it.
    /// </summary>
    private Func callback;
    private Func finishCallback;
    public bool haveHeadphones = false;

    //*********************LIPS**************************
    private bool disableLipsing_;
    private IEnumerator lipsing_en;

    public bool disableLipsing {
        get {
            return disableLipsing_;
        }
        set {
            disableLipsing_ = value;
        }
    }

    /// <summary>
    /// Any running lip coroutine is stopped first so only one loop writes to track 1. When lipsing
    /// is disabled, nothing new starts, but a loop that is already running keeps going.
    /// </summary>
    public void start_lipsing () {
        if (disableLipsing) {
            return;
        }
        if (lipsing_en != null) {
            StopCoroutine(lipsing_en);
        }
        lipsing_en = lipsing_process();
        StartCoroutine(lipsing_en);
    }

    public void stop_lipsing () {
        if (lipsing_en != null) {
            StopCoroutine(lipsing_en);
        }
        skeletonAnimation.AnimationState.SetAnimation(1, lips_names[0], false);
    }

    /// <summary>
    /// This loop never ends by itself; only StopCoroutine ends it. Every 0.1 s it asks Utils.Rand
    /// for a frame, passing the previous one, and plays it on track 1 of whichever skeleton is
    /// current at that moment.
    /// </summary>
    private IEnumerator lipsing_process() {
        string last_lips = "";
        while (true) {
            last_lips = Utils.Rand(lips_names, last_lips);
            skeletonAnimation.AnimationState.SetAnimation(1, last_lips, false);
            yield return new WaitForSeconds(.1f);
        }
    }

    //*********************ANIM**************************
    public void change_layer(string layer_name) {
        // The renderer is fetched again on each call because setAnimObj can swap the active
        // skeleton object.
        mesh = skeletonAnimation.gameObject.GetComponent<MeshRenderer>();
        mesh.sortingLayerID = SortingLayer.NameToID(layer_name);
    }

    public void change_sorting(int sortingOrder) {
        mesh = skeletonAnimation.gameObject.GetComponent<MeshRenderer>();
        mesh.sortingOrder = sortingOrder;
    }

    void Start () {
        // init_anim must run first, because setAnimObj looks the name up in the dictionary that
        // init_anim fills.
        init_anim();
        setAnimObj("common");
        idle_start();
        set_headphones();
    }

    private void set_headphones () {
        var anim = haveHeadphones ? "earth_on" : "earth_off";
        skeletonAnimation.AnimationState.SetAnimation(2, anim, false);
    }

    public void init_anim() {
        foreach (var item in anim_list) {
            anim_dict.Add(item.obj_name, item);
            // Every listed object starts hidden, and setAnimObj shows the selected one.
            item.skeletonAnimation.gameObject.SetActive(false);
        }
    }

    public void setAnimObj(string name) {
        // Handlers are removed from the old AnimationState before the switch, so events from a
        // hidden skeleton no longer reach this manager.
        if (animationState != null) {
            events_unbinding();
        }

        // камера Setting не всегда подрубающаяся, поэтому ручные вкл - выкл
        if (skeletonAnimation != null) {
            skeletonAnimation.gameObject.SetActive(false);
        }

        // An unknown name throws KeyNotFoundException here, after the previous object has already
        // been hidden and unbound.
        MainCharAnim new_anim = anim_dict[name];
        skeletonAnimation = new_anim.skeletonAnimation;
        skeletonAnimation.gameObject.SetActive(true);
        animationState = skeletonAnimation.AnimationState;
        events_binding();
        skeleton = skeletonAnimation.Skeleton;
        // Tells listeners that a cutscene step is done. setAnimHardObj performs the same switch
        // without sending this signal.
        EventManager.TriggerEvent("cutscene_step_finished");
    }

    public void setAnimHardObj(string name) {
        if (animationState != null) {
            events_unbinding();
        }

        // камера Setting не всегда подрубающаяся, поэтому ручные вкл - выкл
        if (skeletonAnimation != null) {
            skeletonAnimation.gameObject.SetActive(false);
        }

        MainCharAnim new_anim = anim_dict[name];
        skeletonAnimation = new_anim.skeletonAnimation;
        // Detaching from the parent keeps the object's world position. setAnimObj leaves the
        // hierarchy unchanged.
        new_anim.skeletonAnimation.transform.parent = null;
        skeletonAnimation.gameObject.SetActive(true);
        animationState = skeletonAnimation.AnimationState;
        events_binding();
        skeleton = skeletonAnimation.Skeleton;
    }

    /// <summary>
    /// Plays once on track 0 in action state, so completion returns to idle. The callback runs
    /// whenever the named user event fires, and it stays stored after the animation ends.
    /// </summary>
    public void perform_animation(string anim_name, string targetEventName, Func callback = null) {
        anim_sate = AnimState.action;
        lastAnimName = anim_name;
        skeletonAnimation.AnimationState.SetAnimation(0, anim_name, false);
        this.callback = callback;
        this.targetEventName = targetEventName;
    }

    /// <summary>
    /// Leaves anim_sate unchanged, so completion does not return the character to idle.
    /// finishCallback runs on the next Complete from this state on any track, whatever the
    /// animation, and is cleared before it runs, so it may start the next one.
    /// </summary>
    public void perform_simple_animation(string anim_name, bool loop = false, Func callback = null) {
        lastAnimName = anim_name;
        skeletonAnimation.AnimationState.SetAnimation(0, anim_name, loop);
        finishCallback = callback;
    }

    /// <summary>
    /// Unlike the overload above, this leaves the stored callback and target event untouched.
    /// </summary>
    public void perform_animation(string anim_name) {
        anim_sate = AnimState.action;
        lastAnimName = anim_name;
        skeletonAnimation.AnimationState.SetAnimation(0, anim_name, false);
    }

    /// <summary>
    /// Clears the callback and target event. Because the state is action, completion returns to
    /// idle and sends no cutscene signal.
    /// </summary>
    public void perform_cutscene_animation(string anim_name) {
        anim_sate = AnimState.action;
        lastAnimName = anim_name;
        skeletonAnimation.AnimationState.SetAnimation(0, anim_name, false);
        callback = null;
        this.targetEventName = null;
    }

    /// <summary>
    /// The Complete handler ignores this state, so the loop plays until another animation call
    /// replaces it.
    /// </summary>
    public void perform_cutscene_animation_loop(string anim_name) {
        anim_sate = AnimState.cutscene_action_loop;
        lastAnimName = anim_name;
        skeletonAnimation.AnimationState.SetAnimation(0, anim_name, true);
        callback = null;
        this.targetEventName = null;
    }

    /// <summary>
    /// In cutscene_action state, completion triggers cutscene_step_finished and does not return the
    /// character to idle.
    /// </summary>
    public void perform_custom_cutscene_animation(string anim_name) {
        anim_sate = AnimState.cutscene_action;
        lastAnimName = anim_name;
        skeletonAnimation.AnimationState.SetAnimation(0, anim_name, false);
        callback = null;
        this.targetEventName = null;
    }

    /// <summary>
    /// The character turns toward the requested side even while an action plays; only the walk
    /// animation is skipped.
    /// </summary>
    public void walk_start(bool right, string anim_name = "walk10") {
        handle_rotation(right);
        // запускаем анимацию бега только в том случае, если не выполняется никаких действий
        if (anim_sate == AnimState.action) {
            return;
        }
        lastAnimName = anim_name;
        anim_sate = AnimState.walk;
        skeletonAnimation.AnimationState.SetAnimation(0, anim_name, true);
    }

    // for cutscenes
    public void try_idle_start() {
        // Only ends a walk. Action, idle and cutscene states stay as they are.
        if (anim_sate == AnimState.walk) {
            idle_start();
        }
    }

    public void idle_start() {
        anim_sate = AnimState.idle;
        string anim_name = "idle";
        if (force_idle_anim != string.Empty) {
            anim_name = force_idle_anim;
        }
        skeletonAnimation.AnimationState.SetAnimation(0, anim_name, true);
    }

    public void handle_rotation(bool right) {
        if (isRight() != right) {
            flip();
        }
    }

    public void handle_rotation(Transform tr) {
        // Uses this manager's own transform, not the skeleton's. For example, a target at x 5 seen
        // from x 2 gives right = true.
        bool right = transform.position.x < tr.position.x;
        handle_rotation(right);
    }

    public bool isRight() {
        // A scale of zero counts as facing left.
        return skeleton.ScaleX > 0;
    }

    public void flip() {
        skeleton.ScaleX = -skeleton.ScaleX;
    }

    //*********************EVENTS**************************
    private void events_binding () {
        // events_unbinding removes exactly these handlers, so switching skeletons leaves none
        // attached to the old state.
        animationState.Start += OnSpineAnimationStart;
        animationState.Interrupt += OnSpineAnimationInterrupt;
        animationState.End += OnSpineAnimationEnd;
        animationState.Dispose += OnSpineAnimationDispose;
        animationState.Complete += OnSpineAnimationComplete;
        animationState.Event += OnUserDefinedEvent;
    }

    private void events_unbinding () {
        animationState.Start -= OnSpineAnimationStart;
        animationState.Interrupt -= OnSpineAnimationInterrupt;
        animationState.End -= OnSpineAnimationEnd;
        animationState.Dispose -= OnSpineAnimationDispose;
        animationState.Complete -= OnSpineAnimationComplete;
        animationState.Event -= OnUserDefinedEvent;
    }

    public void OnSpineAnimationStart (Spine.TrackEntry trackEntry) { }
    public void OnSpineAnimationInterrupt (Spine.TrackEntry trackEntry) { }
    public void OnSpineAnimationEnd (Spine.TrackEntry trackEntry) { }
    public void OnSpineAnimationDispose (Spine.TrackEntry trackEntry) { }
    public void OnSpineAnimationComplete (Spine.TrackEntry trackEntry) {
        // In action state only lastAnimName sends the character to idle. idle_start changes the
        // state, so the cutscene check below cannot also fire for the same event.
        if (anim_sate == AnimState.action && trackEntry.Animation.Name == lastAnimName) {
            idle_start();
        }

        // finish animation
        if (anim_sate == AnimState.cutscene_action && trackEntry.Animation.Name == lastAnimName) {
            // Clearing the name means a later Complete with the same name cannot signal the step a
            // second time.
            lastAnimName = "";
            EventManager.TriggerEvent("cutscene_step_finished");
        }

        if (finishCallback != null) {
            Func finished = finishCallback;
            finishCallback = null;
            finished();
        }
    }

    public void OnUserDefinedEvent (Spine.TrackEntry trackEntry, Spine.Event e) {
        // Cutscene calls clear the callback, so nothing runs here for them.
        if (e.Data.Name == targetEventName) {
            callback?.Invoke();
        }

        if (e.Data.Name == "step") {
            SoundManager.Instance.play_step();
        }

        foreach (CustomEvent item in events_) {
            if (item.event_name == e.Data.Name) {
                item.event_?.Invoke();
            }
        }
    }

}
