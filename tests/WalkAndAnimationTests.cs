/*
 * Runs the hero's walk, his Spine animations and the Steam achievement reports through simulated
 * frames. BuildHero builds the hero from TestScene with two extra timed animations. Track0 reads
 * the animation playing on track 0 of his skeleton. Each test advances time with Host.Frame and
 * Host.Run, then checks position, animation, finish callbacks, Storage counters or SteamLog lines,
 * and ends by asserting that no exception was logged.
 */
using System.Linq;
using Spine.Unity;
using Steamworks;
using UnityEngine;
using Xunit;

// Jobs that run through the outside packages: the walk (iTween), the hero's Spine animations and
// the achievements reported to Steam.
public class WalkAndAnimationTests : EngineFixture
{
    MainCharacter hero;
    CharacterMovement movement;
    AnimationsManager anims;
    SkeletonAnimation body;

    // The hero as the location scene holds him: movement, animation manager and one skeleton child.
    void BuildHero()
    {
        // take lasts 1 s and carries an anim_finished event at 0.6 s, which the action test below
        // times its reward against.
        hero = TestScene.Hero(TestScene.HeroData().Add("take", 1, (0.6f, "anim_finished"))
            .Add("walk8_smile", 1).Add("shlep_butt", 0.3f, (0.3f, "")));
        movement = hero.characterMovement;
        anims = hero.GetComponent<AnimationsManager>();
        body = hero.GetComponentInChildren<SkeletonAnimation>();
    }

    string Track0 => body.AnimationState.GetCurrent(0).Animation.Name;

    [Fact]
    public void MoveToPointWalksOverFramesAndRunsItsCallback()
    {
        BuildHero();
        Host.Frame();
        Assert.Equal("idle", Track0);

        bool arrived = false;
        movement.move_to_point(new Vector3(3, 7, 0), () => arrived = true);
        Assert.Equal("walk10", Track0);
        Assert.True(anims.isRight());

        // At speed 4 the 3-unit walk takes 0.75 s, so x should be near 1.6 at 0.4 s, and the walk
        // is done by 0.9 s.
        Host.Run(0.4f);
        Assert.InRange(hero.transform.position.x, 1.2f, 2f);
        Assert.False(arrived);
        Assert.True(movement.inProcess);

        Host.Run(0.5f);
        Assert.True(arrived);
        Assert.False(movement.inProcess);
        Assert.Equal("idle", Track0);
        Assert.Equal(3f, hero.transform.position.x, 3);
        // The target's y of 7 is not followed, and the hero stays at y 0.
        Assert.Equal(0f, hero.transform.position.y, 3);

        // A smile walk after it runs no earlier callback.
        arrived = false;
        // arrived was reset, so a true here could only come from the earlier callback firing
        // again.
        movement.move_to_point_smile(2);
        Host.Run(0.7f);
        Assert.False(arrived);

        // Walking back turns the hero left.
        movement.move_to_point(new Vector3(-1, 0, 0));
        Assert.False(anims.isRight());
        Host.Run(1.1f);
        Assert.Equal(-1f, hero.transform.position.x, 3);

        // A finish callback may start the next simple animation with its own.
        int n = 0;
        // Each take lasts 1 s, so 2.1 s covers both. n of 1 means the inner callback ran exactly
        // once.
        anims.perform_simple_animation("take", false, () => anims.perform_simple_animation("take", false, () => n++));
        Host.Run(2.1f);
        Assert.Equal(1, n);
        Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
    }

    [Fact]
    public void AnimationActionEventRunsItsCallbackAndCompleteReturnsToIdle()
    {
        BuildHero();
        var actions = TestScene.Actions();
        var action = new GameObject("box").AddComponent<AnimationAction>();
        action.anim_name = "take";
        action.rewards = new[] { new Reward("counters", "box_taken", 1) };
        Host.Frame();

        actions.call_action(action);
        Assert.True(actions.actionActive);
        Host.Run(0.2f);
        Assert.Equal("take", Track0);
        // At 0.55 s the 0.6 s event has not fired yet, so there is no reward and the action is
        // still active.
        Host.Run(0.35f);
        Assert.Equal(0, Storage.Instance.get("box_taken"));
        Assert.True(actions.actionActive);

        // By 0.8 s the event has fired, so the reward is in and the action is released while take
        // plays on to 1 s.
        Host.Run(0.25f);
        Assert.Equal(1, Storage.Instance.get("box_taken"));
        Assert.False(actions.actionActive);
        Assert.Equal("take", Track0);

        Host.Run(0.4f);
        Assert.Equal("idle", Track0);
        Assert.Equal(1, Storage.Instance.get("box_taken"));
        Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
    }

    [Fact]
    public void CompletedAchievmentIsUnlockedThroughSteam()
    {
        TestScene.Achievments(TestScene.bones);
        new GameObject("steam").AddComponent<AchievmentsController>();
        Host.Frame();

        // Each assign adds 1. The second reaches the notification value 2, and the third reaches
        // the condition 3, which unlocks and stores.
        Storage.Instance.assign("counters", "bones", 1);
        Assert.Empty(SteamLog.lines);
        Storage.Instance.assign("counters", "bones", 1);
        Assert.Equal(new[] { "Steam IndicateAchievementProgress(BONES, 2, 3) -> True" }, SteamLog.lines);
        Storage.Instance.assign("counters", "bones", 1);
        Assert.Equal(new[] { "Steam SetAchievement(BONES) -> True", "Steam StoreStats() -> True" }, SteamLog.lines.Skip(1));
        Assert.Contains("Steam SetAchievement(BONES) -> True", Debug.logs);

        // A fourth assign logs nothing new, and achivementBONES records the unlock.
        Storage.Instance.assign("counters", "bones", 1);
        Assert.Equal(3, SteamLog.lines.Count);
        Assert.Equal(1, Storage.Instance.get("achivementBONES"));
        Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
    }
}
