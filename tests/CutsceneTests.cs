/*
 * Checks cutscene managers stepping through lists of UnityEvent steps. A step's sender reports
 * back either through the shared "cutscene_step_finished" event or through a manager's own call.
 * The comic manager's stage advance and digit counter are checked as well. Steps wraps lambdas as
 * CustomUnityEvent entries, Spy builds a Reward whose event records state when claimed, and Step
 * fires the shared event by hand. Tests read the step counter after each sender's moment: the
 * first step runs inside execute, which already counts it as 1. ActionsManager.cutscene_active
 * shows whether a cutscene is running.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static TestScene;

public class CutsceneTests : EngineFixture
{
    /// <summary>
    /// Each call becomes its own single-listener entry, kept in the given order.
    /// </summary>
    static List<CustomUnityEvent> Steps(params UnityAction[] calls) =>
        calls.Select(c => { var e = new CustomUnityEvent { event_ = new UnityEvent() }; e.event_.AddListener(c); return e; }).ToList();

    static Reward Spy(UnityAction a)
    {
        // A "none" reward used only to run its event when claimed.
        var r = new Reward("none", "", 0) { m_MyEvent = new UnityEvent() };
        r.m_MyEvent.AddListener(a);
        return r;
    }

    /// <summary>
    /// The same event every step sender raises; each manager that is running and listening advances
    /// on it.
    /// </summary>
    static void Step() => EventManager.TriggerEvent("cutscene_step_finished");

    // Job 13: a walk, a wait and a reward step run in turn; end rewards bracket cutscene_end.
    [Fact]
    public void CutsceneRunsStepsInTurnThenClaimsEndRewards()
    {
        var actions = TestScene.Actions();
        var hero = new GameObject("hero");
        var heroAnim = hero.AddComponent<Animator>();
        var mover = hero.AddComponent<iTweenMover>();
        mover.x = 3; mover.speed = 6;
        var waiter = Add<Cutscene_Wait_Time>();
        var reward = Add<RewardObj>();
        reward.cutscene = true;
        reward.rewards = new[] { new Reward("counters", "seen", 1) };
        var cs = Add<CutsceneManager2>();
        cs.events2 = Steps(() => mover.move_cutscene(), () => waiter.wait_time(1), reward.reward_claim);
        bool duringFinish = false, duringAfter = true;
        // finish_reward runs while the cutscene is still marked active; finish_after_reward runs
        // after that flag has cleared.
        cs.finish_reward = new[] { Spy(() => duringFinish = actions.cutscene_active) };
        cs.finish_after_reward = new[] { Spy(() => duringAfter = actions.cutscene_active) };
        Host.Frame();

        cs.self_execute();
        Assert.True(actions.cutscene_active);
        Assert.Equal(1, cs.step);
        Assert.True(heroAnim.GetBool("walk"));
        // x = 3 at speed 6 takes 0.5 s, so by 0.6 s the hero has arrived and the wait step has
        // started.
        Host.Run(0.6f);
        Assert.Equal(3f, hero.transform.position.x, 3);
        Assert.True(heroAnim.GetBool("stop"));
        Assert.Equal(2, cs.step);
        Host.Run(0.5f);
        Assert.Equal(2, cs.step);
        // The 1 s wait began near 0.5 s, so it is still running at 1.1 s and has ended by 1.7 s.
        Host.Run(0.6f);
        Assert.Equal(3, cs.step);
        Assert.Equal(1, Storage.Instance.get("seen"));
        Assert.False(actions.cutscene_active || actions.actionActive);
        Assert.True(duringFinish);
        Assert.False(duringAfter);
    }

    // An action that finishes inside execute is not left marked active.
    [Fact]
    public void CutsceneEndingInsideExecuteReleasesTheHero()
    {
        var actions = TestScene.Actions();
        var cs = Add<CutsceneManager2>();
        cs.events2 = Steps(Step);
        Host.Frame();
        // A single step that reports at once finishes the cutscene inside the call, and neither
        // flag may stay set.
        actions.call_action(cs);
        Assert.False(actions.actionActive || actions.cutscene_active);
        cs.self_execute();
        Assert.False(actions.actionActive);
        var t = Thing("t");
        t.actions = new Actions { look_obj = cs.gameObject };
        Host.Frame();
        actions.lastActiveObject = t;
        // Looking at t runs the cutscene through look_obj, and that path must not leave the action
        // marked active either.
        actions.select_action(explorer_action.look);
        Assert.False(actions.actionActive);
    }

    // The other senders: animator trigger, lift doors, sound, hero animation completion, animation event.
    [Fact]
    public void EachStepSenderAdvancesTheCutsceneAtItsMoment()
    {
        var actions = TestScene.Actions();
        var camAnim = new GameObject("cam").AddComponent<Animator>();
        var camHandler = camAnim.gameObject.AddComponent<CutsceneAnimatorHandler>();
        var liftGo = new GameObject("lift");
        var liftAnim = liftGo.AddComponent<Animator>();
        var lift = liftGo.AddComponent<liftAnimHandler>();
        var snd = Add<SoundManager>();
        snd.efxSource = snd.gameObject.AddComponent<AudioSource>();
        var sound = Add<SoundAnimation>();
        sound.clip = AudioClip.Create("door", 100, 1, 44100, false);
        var heroAnims = TestScene.Body(new GameObject("hero"), new SkeletonData().Add("idle", 1).Add("earth_off", 0.1f).Add("jump", 1));
        var caller = Add<CutsceneEvent>();
        var cs = Add<ComicsCutsceneManager>();
        cs.events2 = Steps(() => camHandler.SetTrigger("show"), lift.lift_is_down, () => sound.play_sound(true),
            () => heroAnims.perform_custom_cutscene_animation("jump"), () => { });
        Host.Frame();

        // The camera step reports at once, so execute leaves the manager waiting on the lift step
        // at 2.
        cs.execute();
        Assert.True(camAnim.GetBool("show"));
        Assert.True(liftAnim.GetBool("try_open"));
        Assert.Equal(2, cs.step);
        // Stands in for the door-open animation event. The sound step also reports at once, so the
        // manager moves on to the jump.
        liftGo.SendMessage("on_open");
        Assert.Equal(1, snd.efxSource.playCount);
        Assert.Same(sound.clip, snd.efxSource.clip);
        Assert.Equal(4, cs.step);
        // The jump lasts 1 s, so its report comes between 0.9 s and 1.1 s.
        Host.Run(0.9f);
        Assert.Equal(4, cs.step);
        Host.Run(0.2f);
        Assert.Equal(5, cs.step);
        Host.Run(2f);
        Assert.Equal(5, cs.step);
        Assert.True(actions.cutscene_active);
        // The empty fifth step waits until a CutsceneEvent receives call_event, which ends the
        // cutscene.
        caller.gameObject.SendMessage("call_event");
        Assert.False(cs.active);
        Assert.False(actions.cutscene_active);
    }

    // The step event is shared: idle managers ignore it; start_action drops leading steps on every run.
    [Fact]
    public void OnlyTheRunningCutsceneTakesASharedStepFromItsOffset()
    {
        TestScene.Actions();
        var log = new List<string>();
        var first = Add<CutsceneManager>();
        var ev = new UnityEvent();
        ev.AddListener(() => log.Add("v1"));
        first.events = new[] { ev };
        var second = Add<CutsceneManager2>();
        // start_action = 1 skips "a" on every run.
        second.start_action = 1;
        second.events2 = Steps(() => log.Add("a"), () => log.Add("b"), () => log.Add("c"));
        Host.Frame();

        second.execute();
        Step();
        Assert.Equal(new[] { "b", "c" }, log);
        // Executing again restarts at the offset, so "b" runs again and step goes back to 1.
        second.execute();
        Assert.Equal(new[] { "b", "c", "b" }, log);
        Assert.Equal(1, second.step);
        Step(); Step();
        Assert.False(second.active);
        // Two events finished the second run; this third one is ignored because the manager is no
        // longer active.
        Step();
        Assert.Equal(new[] { "b", "c", "b", "c" }, log);
        Assert.False(first.active);
    }

    // The manager's own wait_time advances only itself; OtherCutsceneManager ignores the shared event and replays.
    [Fact]
    public void OwnWaitTimeAdvancesOnlyItsManager()
    {
        TestScene.Actions();
        var cs = Add<CutsceneManager2>();
        var other = Add<OtherCutsceneManager>();
        cs.events2 = Steps(() => cs.wait_time(1), () => { });
        other.events2 = Steps(() => other.wait_time(1), () => { });
        other.finish_reward = new[] { new Reward("counters", "other_done", 1) };
        Host.Frame();

        cs.execute();
        other.execute();
        // Both waits of 1 s end by 1.1 s and move each manager to step 2.
        Host.Run(1.1f);
        Assert.Equal(2, cs.step);
        Assert.Equal(2, other.step);
        // The shared event finishes cs, but OtherCutsceneManager does not listen, so only
        // next_step moves it.
        Step();
        Assert.False(cs.active);
        Assert.Equal(2, other.step);
        other.next_step();
        Assert.Equal(1, Storage.Instance.get("other_done"));
        // After finishing, execute starts it again from step 1.
        other.execute();
        Assert.Equal(1, other.step);
    }

    // A plain move or a stopped move never reports a cutscene step.
    [Fact]
    public void MoverReportsAStepOnlyWhenACutsceneMoveArrives()
    {
        TestScene.Actions();
        var mover = Add<iTweenMover>();
        var anim = mover.gameObject.AddComponent<Animator>();
        mover.x = 2; mover.speed = 4;
        var cs = Add<CutsceneManager2>();
        cs.events2 = Steps(() => mover.move(), () => mover.move_cutscene(-2), () => { });
        Host.Frame();

        cs.execute();
        Host.Run(0.6f);
        Assert.True(anim.GetBool("stop"));
        // A plain move arrives and stops without reporting, so the step stays at 1 until Step is
        // fired by hand.
        Assert.Equal(1, cs.step);
        Step();
        // The cutscene move toward -2 is stopped early: x stays above 0, stop stays false and no
        // step is reported.
        mover.stop();
        Host.Run(2f);
        Assert.Equal(2, cs.step);
        Assert.False(anim.GetBool("stop"));
        Assert.True(mover.transform.position.x > 0);
    }

    // Lift doors: open reports only in cutscene mode; closing clears a pending "down" when going up.
    [Fact]
    public void LiftOpenReportsOnlyInCutsceneModeAndCloseClearsDown()
    {
        TestScene.Actions();
        var liftGo = new GameObject("lift");
        var anim = liftGo.AddComponent<Animator>();
        // Disabled before the first frame; the handler enables the animator when it starts.
        anim.enabled = false;
        var lift = liftGo.AddComponent<liftAnimHandler>();
        lift.onOpenCutscene = false;
        int closed = 0;
        lift.on_doors_close = new UnityEvent();
        lift.on_doors_close.AddListener(() => closed++);
        var cs = Add<CutsceneManager2>();
        cs.events2 = Steps(() => { }, () => { });
        Host.Frame();
        Assert.True(anim.enabled);

        cs.execute();
        // onOpenCutscene is false here, so opening does not advance the cutscene past step 1.
        liftGo.SendMessage("on_open");
        Assert.Equal(1, cs.step);
        anim.SetTrigger("down");
        // With false, closing leaves the "down" trigger pending; with true, it clears it.
        lift.close_door_bool(false);
        liftGo.SendMessage("on_close");
        Assert.True(anim.GetBool("down"));
        lift.close_door_bool(true);
        liftGo.SendMessage("on_close");
        Assert.False(anim.GetBool("down"));
        // on_doors_close fires on both closes, whatever the flag.
        Assert.Equal(2, closed);
    }

    // The cutscene camera animator answers "camera:hide" and "death", and reports back "camera:hided".
    [Fact]
    public void CutsceneCameraAnswersHideAndDeath()
    {
        var anim = new GameObject("cam").AddComponent<Animator>();
        var handler = anim.gameObject.AddComponent<CutsceneAnimatorHandler>();
        bool hided = false;
        EventManager.StartListening("camera:hided", () => hided = true);
        Host.Frame();

        EventManager.TriggerEvent("camera:hide");
        EventManager.TriggerEvent("death");
        Assert.True(anim.GetBool("hide"));
        Assert.True(anim.GetBool("death"));
        // onHide is the animation message the handler answers by raising "camera:hided".
        anim.gameObject.SendMessage("onHide");
        Assert.True(hided);
    }

    static ComicsManager_1 MakeComic(out Animator anim, out CustomCursor cursor)
    {
        cursor = TestScene.Cursor();
        var go = new GameObject("comic");
        anim = go.AddComponent<Animator>();
        var comic = go.AddComponent<ComicsManager_1>();
        comic.textMesh = new GameObject("digits").AddComponent<TextMeshProUGUI>();
        return comic;
    }

    // Job 14: first stage after 4 s, the next on a click once the stage finished; the counter runs.
    [Fact]
    public void ComicAdvancesOnTimeThenOnClickAndCounts()
    {
        var comic = MakeComic(out var anim, out var cursor);
        comic.cutsceneManager = Add<CutsceneManager2>();
        comic.cutsceneManager.events2 = Steps(() => { });
        Host.Frame();
        // The counter shows 137 after the first frame.
        Assert.Equal("137", comic.textMesh.text);

        Host.Run(3.9f);
        Assert.Equal(0, anim.GetInteger("stage"));
        Host.Run(0.2f);
        // The first stage starts between 3.9 s and 4.1 s.
        Assert.Equal(1, anim.GetInteger("stage"));
        // A click before stage_finished does nothing.
        Click();
        Assert.Equal(1, anim.GetInteger("stage"));
        comic.gameObject.SendMessage("stage_finished", 1);
        // stage_finished switches to the lkm cursor; the click that advances the stage restores
        // the common one.
        Assert.Same(cursor.lkmTexture, cursor.cursor.sprite);
        Click();
        Assert.Equal(2, anim.GetInteger("stage"));
        Assert.Same(cursor.commonTexture, cursor.cursor.sprite);

        comic.gameObject.SendMessage("start_digits_process");
        Host.Run(0.72f);
        // 138 at 0.72 s and 139 at 1.37 s; after stop_digits_process the number stays put.
        Assert.Equal("138", comic.textMesh.text);
        Host.Run(0.65f);
        Assert.Equal("139", comic.textMesh.text);
        comic.gameObject.SendMessage("stop_digits_process");
        Host.Run(2f);
        Assert.Equal("139", comic.textMesh.text);

        comic.gameObject.SendMessage("play_lift_cutscene");
        // play_lift_cutscene runs the linked cutscene manager, which marks a cutscene active.
        Assert.True(ActionsManager.Instance.cutscene_active);
    }

    // After the speed-up the counter ticks every 0.2 s.
    [Fact]
    public void ComicCounterSpeedsUpToFixedTicks()
    {
        var comic = MakeComic(out _, out _);
        Host.Frame();
        comic.start_digits_process();
        Host.Run(4.55f);
        Assert.Equal("146", comic.textMesh.text);
        // From 146 to 150 in 0.9 s: four ticks at 0.2 s spacing.
        Host.Run(0.9f);
        Assert.Equal("150", comic.textMesh.text);
    }
}
