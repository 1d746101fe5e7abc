/*
 * Tests the quick-time bar: round timing, hit, miss and critical detection, and which follow-up
 * action runs. Build makes a 200-wide bar with a 5 second reaction_time. Action makes actions that
 * record their name in the shared ran list when they start, so ran shows which outcome ran. A test
 * calls call_action, then sends onShow, without which current_value stays 0. It moves time with
 * Host.Run and ends with Finish, which waits out the result and sends onHide so the follow-up can
 * start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static TestScene;

public class QuickTimeTests : EngineFixture
{
    ActionsManager actions;
    QuickTimeMesh bar;
    QuickTimeTimer timer;
    List<string> ran = new List<string>();

    /// <summary>
    /// A negative rs means the round has no red zone.
    /// </summary>
    static QuickTimeZoneData Zones(float gs, float ge, float rs = -1, float re = -1)
    {
        var d = ScriptableObject.CreateInstance<QuickTimeZoneData>();
        d.green_zones = new[] { new QTZone { start = gs, end = ge } };
        d.red_zones = rs < 0 ? new QTZone[0] : new[] { new QTZone { start = rs, end = re } };
        return d;
    }

    // Cursor, actions manager and the quick-time panel: 200x20 bar, animator, runner, 100 wide timer strip.
    void Build(float speed = 100)
    {
        actions = TestScene.Actions();
        var go = new GameObject("bar");
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 20);
        bar = go.AddComponent<QuickTimeMesh>();
        bar.anim = go.AddComponent<Animator>();
        // Zones start empty and are filled from an action's data when it is called.
        bar.green_zones = bar.red_zones = new QTZone[0];
        bar.speed = speed;
        bar.reaction_time = 5;
        timer = Add<QuickTimeTimer>("timer");
        timer.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 10);
        bar.timer = timer;
        bar.runner = Add<RectTransform>("runner");
        Host.Frame();
    }

    // A quick-time action whose hit, miss and critical miss are further quick-time rounds.
    QuickTimeAction Action(string name, params QuickTimeZoneData[] data)
    {
        var a = Add<QuickTimeAction>(name);
        // With several data sets, each becomes a round in turn.
        if (data.Length == 1) a.data = data[0];
        else a.dataArr = data;
        a.onStartEvent = new UnityEvent();
        a.onStartEvent.AddListener(() => ran.Add(name));
        // The follow-ups are not named "quick", so the recursion stops after one level.
        if (name != "quick") return a;
        a.hit = Action("hit", Zones(0, 10));
        a.miss = Action("miss", Zones(0, 10));
        a.critical_miss = Action("critical", Zones(0, 10));
        return a;
    }

    /// <summary>
    /// Holds button 0 down for exactly one frame, then releases it.
    /// </summary>
    static void Click()
    {
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.SetMouseButton(0, false);
    }

    float TimerWidth => timer.mesh.vertices[1].position.x - timer.mesh.vertices[0].position.x;
    /// <summary>
    /// The last vertex colour of the bar mesh shows the result: green for a hit, red otherwise.
    /// </summary>
    Color32 Overlay => bar.mesh.vertices.Last().color;
    bool Shown => bar.anim.GetBool("show");

    /// <summary>
    /// 1.05 s outlasts the result display, after which the bar must be hidden.
    /// </summary>
    void Finish()
    {
        Host.Run(1.05f);
        Assert.False(Shown);
        bar.SendMessage("onHide");
    }

    [Fact]
    public void RunnerBouncesAndAClickInGreenHitsAndRunsTheHitAction()
    {
        Build();
        actions.call_action(Action("quick", Zones(40, 60, 80, 95)));
        Assert.True(Shown);
        Host.Run(0.5f);
        Assert.Equal(0, bar.current_value);
        bar.SendMessage("onShow");
        Host.Run(0.5f);
        Assert.Equal(-23.8f, bar.runner.anchoredPosition.x, 0);
        // After 0.5 s of a 5 s reaction time, 10% of the 100-wide strip is used up, which leaves
        // 90.
        Assert.Equal(90f, TimerWidth, 0);
        Host.Run(0.8f);
        float back = bar.runner.anchoredPosition.x;
        Host.Run(0.2f);
        // The runner has turned and is moving back.
        Assert.True(bar.runner.anchoredPosition.x < back);
        // The value is inside the green zone from 40 to 60, away from both edges.
        Assert.InRange(bar.current_value, 41, 59);
        Click();
        // The extra frame lets the overlay pick up the click.
        Host.Frame();
        Assert.Equal((Color32)Color.green, Overlay);
        Assert.True(bar.anim.GetBool("runner_green"));
        Assert.Equal(new[] { "quick" }, ran);

        Finish();
        Assert.Equal(new[] { "quick", "hit" }, ran);
        // The hit follow-up is itself a round, so the bar is shown again and the action stays
        // active.
        Assert.True(Shown);
        Assert.True(actions.actionActive);
        Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
    }

    [Fact]
    public void NoClickBeforeTheReactionTimeMisses()
    {
        Build();
        var quick = Action("quick", Zones(40, 60), Zones(0, 100));
        actions.call_action(quick);
        bar.SendMessage("onShow");
        Host.Run(4.9f);
        Assert.True(Shown);
        Host.Run(0.2f);
        Assert.False(Shown);
        bar.SendMessage("onHide");
        Assert.Equal(new[] { "quick", "miss" }, ran);

        // A retry starts at the first round, not at the one the miss left queued.
        actions.call_action(quick);
        // An end of 60 belongs to the first round, not to the queued zone from 0 to 100.
        Assert.Equal(60, bar.green_zones[0].end);
    }

    [Theory]
    [InlineData(40, 60, 45, 55, 50, "critical")]
    [InlineData(40, 60, -1, -1, 60, "miss")]
    [InlineData(60, 40, -1, -1, 50, "hit")]
    [InlineData(40, 60, 55, 50, 52, "critical")]
    public void RedZonesWinOverGreenEdgesAreOutsideAndReversedZonesCount(float gs, float ge, float rs, float re, float at, string result)
    {
        // At speed 0 the runner stays put, so the value set below is exactly where the click
        // lands. The four cases are: red 45 to 55 inside green at 50 gives critical; the green end
        // 60 counts as outside and gives miss; a reversed green 60 to 40 still holds 50 and gives
        // hit; a reversed red 55 to 50 holds 52 and gives critical.
        Build(0);
        actions.call_action(Action("quick", Zones(gs, ge, rs, re)));
        bar.SendMessage("onShow");
        bar.current_value = at;
        Click();
        Host.Frame();
        Assert.Equal(result == "hit" ? (Color32)Color.green : (Color32)Color.red, Overlay);
        Assert.Equal(result != "hit", bar.anim.GetBool("error"));
        Finish();
        Assert.Equal(new[] { "quick", result }, ran);
        // The error flag is cleared once the round finishes.
        Assert.False(bar.anim.GetBool("error"));
    }

    [Fact]
    public void QueuedRoundsFollowAHitAndAChainedActionStartsWithoutHiding()
    {
        Build();
        var quick = Action("quick", Zones(40, 60), Zones(0, 100));
        quick.hideOnEnd = false;
        actions.call_action(quick);
        bar.SendMessage("onShow");
        Host.Run(0.5f);
        Click();
        Host.Run(1.05f);
        // A hit loads the next queued round instead of running the hit action.
        Assert.Equal(100, bar.green_zones[0].end);
        Assert.False(bar.anim.GetBool("runner_green"));
        Host.Run(0.3f);
        Assert.InRange(bar.current_value, 20, 40);
        Click();
        Host.Run(1.05f);
        Assert.Equal(new[] { "quick" }, ran);
        // The hit action starts only after a further delay, and with hideOnEnd false the bar stays
        // shown into its round.
        Host.Run(0.5f);
        Assert.Equal(new[] { "quick", "hit" }, ran);
        Assert.True(Shown);
        Host.Run(0.2f);
        Assert.InRange(bar.current_value, 10, 30);
    }
}
