using System.Linq;
using Spine;
using Spine.Unity;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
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
        var data = new SkeletonData().Add("idle", 2).Add("walk10", 0.8f).Add("earth_off", 0.1f)
            .Add("lipsing_1", 0.1f).Add("lipsing_2", 0.1f).Add("lipsing_3", 0.1f).Add("lipsing_4", 0.1f)
            .Add("take", 1, (0.6f, "anim_finished"));
        var go = new GameObject("hero");
        hero = go.AddComponent<MainCharacter>();
        movement = go.AddComponent<CharacterMovement>();
        movement.speed = 4;
        movement.force_walk_anim_ = "";
        hero.characterMovement = movement;
        anims = go.AddComponent<AnimationsManager>();
        anims.force_idle_anim = "";
        anims.events_ = new CustomEvent[0];
        var skin = new GameObject("common");
        skin.transform.SetParent(go.transform);
        skin.AddComponent<MeshRenderer>();
        body = skin.AddComponent<SkeletonAnimation>();
        body.skeletonData = data;
        anims.anim_list = new[] { new MainCharAnim("common", "idle", body) };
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

        Host.Run(0.4f);
        Assert.InRange(hero.transform.position.x, 1.2f, 2f);
        Assert.False(arrived);
        Assert.True(movement.inProcess);

        Host.Run(0.5f);
        Assert.True(arrived);
        Assert.False(movement.inProcess);
        Assert.Equal("idle", Track0);
        Assert.Equal(3f, hero.transform.position.x, 3);
        Assert.Equal(0f, hero.transform.position.y, 3);

        // Walking back turns the hero left.
        movement.move_to_point(new Vector3(-1, 0, 0));
        Assert.False(anims.isRight());
        Host.Run(1.1f);
        Assert.Equal(-1f, hero.transform.position.x, 3);
        Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
    }

    [Fact]
    public void AnimationActionEventRunsItsCallbackAndCompleteReturnsToIdle()
    {
        BuildHero();
        var cursor = new GameObject("cursor").AddComponent<CustomCursor>();
        cursor.cursor = new GameObject("pointer").AddComponent<Image>();
        cursor.wire_cursor = new GameObject("wire").AddComponent<Image>();
        cursor.anim_foot = new GameObject("foot");
        cursor.inventory_obj = new GameObject("hand");
        cursor.anim_next_location = new GameObject("arrow");
        var actions = new GameObject("actions").AddComponent<ActionsManager>();
        var action = new GameObject("box").AddComponent<AnimationAction>();
        action.anim_name = "take";
        action.rewards = new[] { new Reward("counters", "box_taken", 1) };
        Host.Frame();

        actions.call_action(action);
        Assert.True(actions.actionActive);
        Host.Run(0.2f);
        Assert.Equal("take", Track0);
        Host.Run(0.35f);
        Assert.Equal(0, Storage.Instance.get("box_taken"));
        Assert.True(actions.actionActive);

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
        var conf = new GameObject("achievments").AddComponent<AchievmentsConf>();
        conf.asset = new TextAsset("{\"achievments\":[{\"id\":\"BONES\",\"condition\":[{\"storage\":\"counters\",\"key\":\"bones\",\"value\":3}]," +
            "\"watchValue\":{\"storage\":\"counters\",\"key\":\"bones\",\"value\":3},\"notifications\":[2]}]}");
        new GameObject("steam").AddComponent<AchievmentsController>();
        Host.Frame();

        Storage.Instance.assign("counters", "bones", 1);
        Assert.Empty(SteamLog.lines);
        Storage.Instance.assign("counters", "bones", 1);
        Assert.Equal(new[] { "Steam IndicateAchievementProgress(BONES, 2, 3) -> True" }, SteamLog.lines);
        Storage.Instance.assign("counters", "bones", 1);
        Assert.Equal(new[] { "Steam SetAchievement(BONES) -> True", "Steam StoreStats() -> True" }, SteamLog.lines.Skip(1));
        Assert.Contains("Steam SetAchievement(BONES) -> True", Debug.logs);

        Storage.Instance.assign("counters", "bones", 1);
        Assert.Equal(3, SteamLog.lines.Count);
        Assert.Equal(1, Storage.Instance.get("achivementBONES"));
        Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
    }
}
