/*
 * Drives the eye fight through its action and judges each strike by where the beam ends. The
 * constructor builds two eyes, one strike position per eye with a miss point below the hero and a
 * hit point at his height, inactive target and laser templates, and a reward. Each test sets the
 * rounds, starts EyeFightAction, moves the clock with Host.Run and clicks markers through
 * on_click. A clicked marker sends the beam to the miss point; an unclicked one sends it to the
 * hit point, and the hero dies a moment later.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 24: the eye fight as its scene holds it: two eyes (small on the left, big on the right),
// a strike position for each, the target marker and laser templates, started by EyeFightAction.
public class EyeFightTests : EngineFixture
{
    readonly Location loc;
    readonly EyeFightManager fight;
    readonly EyeFightAction action;
    readonly EyeElement small, big;
    readonly Transform targets;
    /// <summary>
    /// Counts "death" events, so a test can check that one kill raises the event once.
    /// </summary>
    int deaths;

    static Transform At(string name, float x, float y)
    {
        var t = new GameObject(name).transform;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    static EyeElement Eye(eyeType type, bool left, float x)
    {
        var eye = At(type + (left ? "_left" : "_right"), x, 3).gameObject.AddComponent<EyeElement>();
        eye.gameObject.AddComponent<Animator>();
        eye.gameObject.AddComponent<Rigidbody2D>();
        eye.gameObject.AddComponent<AudioSource>();
        eye.type = type;
        eye.isLeft = left;
        return eye;
    }

    public EyeFightTests()
    {
        loc = new Location();
        // Location supplies the camera, the hero at (0, -2) and the actions manager that the fight
        // relies on.
        EventManager.StartListening("death", () => deaths++);
        small = Eye(eyeType.small, true, -3);
        big = Eye(eyeType.big, false, 3);

        var target = new GameObject("target");
        // The templates stay inactive, so only copies spawned by the fight count as shown markers
        // or beams.
        target.SetActive(false);
        target.AddComponent<Animator>();
        target.AddComponent<Target>().img = new GameObject("fill").AddComponent<Image>();
        var laser = new GameObject("laser");
        laser.SetActive(false);
        laser.AddComponent<LineRenderer>();
        At("particle_start", 0, 0).SetParent(laser.transform);
        At("particle_end", 0, 0).SetParent(laser.transform);

        fight = new GameObject("eye_fight").AddComponent<EyeFightManager>();
        // The miss points sit at y -4, below the hero, and the hit points at y -2, his height; the
        // beam's particle_end height tells which one was used.
        fight.strike_positions = new[] {
            new StrikePosition { type = eyeType.small, isLeft = true, transform = At("miss_l", -1, -4), hit_transform = At("hit_l", -1, -2) },
            new StrikePosition { type = eyeType.big, isLeft = false, transform = At("miss_r", 1, -4), hit_transform = At("hit_r", 1, -2) },
        };
        fight.target_prefab = target;
        fight.targets_parent = new GameObject("canvas").transform;
        targets = fight.targets_parent;
        fight.laser_prefab = laser;
        fight.rewards = new[] { new Reward("counters", "eyes_won", 1) };
        action = new GameObject("eye_fight_action").AddComponent<EyeFightAction>();
        Host.Frame();
    }

    /// <summary>
    /// Spawned markers are parented to the canvas, so its Target children are exactly the markers
    /// now on screen.
    /// </summary>
    Target[] Shown => targets.GetComponentsInChildren<Target>();

    [Fact]
    public void ClickedStrikeIsHarmlessAndAMissedOneKills()
    {
        fight.rounds = new[] { 1, 1 };
        action.self_execute();
        Host.Run(0.05f);
        var first = Assert.Single(Shown);
        // Screen x is 960 + 108 × world x: the small eye at -3 maps to 636 and the big eye at 3 to
        // 1284, so the side of 960 a marker is on tells which eye struck.
        var eye = first.transform.position.x < 960 ? small : big;
        Assert.True(eye.GetComponent<Animator>().GetBool("alert"));
        // The marker is placed on its eye's screen position.
        Assert.Equal(Camera.main.WorldToScreenPoint(eye.transform.position), first.transform.position);
        // the first strike of a fight the hero is not ready for shows the arrows
        Assert.True(first.GetComponent<Animator>().GetBool("show_arrows"));

        Host.Run(1);
        first.on_click();
        Host.Run(1.1f);
        // the eye fires anyway, but the beam misses and is thrown past
        Assert.True(eye.GetComponent<Animator>().GetBool("attack"));
        var beam = Object.FindObjectOfType<LineRenderer>();
        Assert.Equal(-4, beam.transform.Find("particle_end").position.y);
        Host.Run(1);
        Assert.False(eye.GetComponent<Animator>().GetBool("attack"));
        Assert.False(loc.hero.killed);

        Host.Run(1.1f);
        var second = Assert.Single(Shown);
        Assert.False(second.GetComponent<Animator>().GetBool("show_arrows"));
        Host.Run(2.1f);
        // nobody clicked: the beam lands where the hero stands
        Assert.Equal(-2, Object.FindObjectOfType<LineRenderer>().transform.Find("particle_end").position.y);
        Assert.False(loc.hero.killed);
        // The kill comes about a second after the beam lands, not when the beam appears.
        Host.Run(1);
        Assert.True(loc.hero.killed);
        Assert.Equal(1, deaths);
        Assert.Empty(Shown);
        Assert.Equal(0, Storage.Instance.get("eyes_won"));
    }

    [Fact]
    public void DiffusingEveryStrikeWinsAndFinishesTheAction()
    {
        // One strike in the first round, then two at once, one from each eye.
        fight.rounds = new[] { 1, 2 };
        // A ready hero gets no arrows, even on the first strike.
        action.ready = true;
        action.self_execute();
        Host.Run(0.05f);
        Assert.False(Assert.Single(Shown).GetComponent<Animator>().GetBool("show_arrows"));
        Shown[0].on_click();
        Host.Run(4.2f);
        Assert.Equal(2, Shown.Length);
        Assert.True(small.GetComponent<Animator>().GetBool("alert") && big.GetComponent<Animator>().GetBool("alert"));
        foreach (var t in Shown) t.on_click();
        // The action stays current until the last beams have finished, about three seconds later.
        Assert.True(loc.actions.haveCurAction());
        Host.Run(3.2f);

        Assert.False(loc.hero.killed);
        Assert.Equal(1, Storage.Instance.get("eyes_won"));
        Assert.False(loc.actions.haveCurAction());
        Assert.Empty(Shown);
    }
}
