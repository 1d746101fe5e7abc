/*
 * Builds a playable location by hand and drives it with simulated mouse clicks and engine frames.
 * Location wires up the camera, the hero, the actions manager with its floor zone, the explorer
 * menu and the description line, then links the hero to the menu and the manager. HeroTests makes
 * one per test and checks the hero's position, the animation on track 0 and Storage counters. The
 * scene tests register factory scenes with Host and look for the save file in the fixture's
 * temporary folder.
 */
using System.IO;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// A location as its scene holds it: camera, hero with skeleton, cursor, actions manager with its
// floor zone, the explorer menu with look/get/talk, the description line. Shared by the phone tests.
class Location
{
    public MainCharacter hero;
    public CharacterMovement movement;
    public SkeletonAnimation body;
    public ActionsManager actions;
    public Explorer explorer;
    public Animator explorer_anim;
    public ExplorerElement look_el, talk_el, get_el;
    public TextMeshProUGUI desc;

    /// <summary>
    /// Name of the animation on track 0 of the hero's skeleton, which shows whether he is walking,
    /// idle or playing an action.
    /// </summary>
    public string Track0 => body.AnimationState.GetCurrent(0).Animation.Name;

    // The camera sits at the origin: 108 screen pixels a world unit, screen centre at (960, 540).
    public static Vector3 Screen(float x, float y) => new Vector3(960 + x * 108, 540 + y * 108, 0);

    /// <summary>
    /// Builds an action that plays one hero animation and rewards a counter named after the object,
    /// so Storage.get(name) tells how many times it finished.
    /// </summary>
    public static AnimationAction Anim(string name, string anim)
    {
        var a = new GameObject(name).AddComponent<AnimationAction>();
        a.anim_name = anim;
        a.rewards = new[] { new Reward("counters", name, 1) };
        return a;
    }

    public Location()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        // At z -10 over the origin the camera gives the mapping Screen uses: world (4, -1) is
        // screen (1392, 432).
        cam.transform.position = new Vector3(0, 0, -10);
        new GameObject("game_master").AddComponent<GameMaster>();

        // look and shiver are each given an "anim_finished" entry at 0.5; in the tests, action
        // counters rise about half a second after these animations start.
        hero = TestScene.Hero(TestScene.HeroData().Add("look", 1, (0.5f, "anim_finished")).Add("shiver", 1, (0.5f, "anim_finished")));
        hero.tag = "Player";
        // The hero stands at the floor zone's height, so walks stay on the line y -2.
        hero.transform.position = new Vector3(0, -2, 0);
        hero.gameObject.AddComponent<BoxCollider2D>();
        movement = hero.characterMovement;
        body = hero.GetComponentInChildren<SkeletonAnimation>();

        actions = TestScene.Actions();
        var floor = new GameObject("floor");
        floor.transform.position = new Vector3(0, -2, 0);
        actions.move_zone = floor.AddComponent<BoxCollider2D>();
        // The zone is 12 wide around x 0, so walk targets are clamped to -6…6: a click at x 9 ends
        // at 6.
        actions.move_zone.size = new Vector2(12, 2);

        var menu = new GameObject("explorer");
        explorer_anim = menu.AddComponent<Animator>();
        explorer = menu.AddComponent<Explorer>();
        // Local x offsets of 0, 1 and -1 at height 1 spread the three verbs across the menu.
        look_el = Element(menu, explorer_action.look, 0);
        get_el = Element(menu, explorer_action.get, 1);
        talk_el = Element(menu, explorer_action.talk, -1);
        explorer.elements = new[] { look_el, get_el, talk_el };

        var line = new GameObject("desc");
        desc = line.AddComponent<TextMeshProUGUI>();
        line.AddComponent<DescManager>();

        hero.explorer = explorer;
        hero.actionsManager = actions;
    }

    static ExplorerElement Element(GameObject menu, explorer_action action, float x)
    {
        var el = new GameObject(action.ToString()).AddComponent<ExplorerElement>();
        el.transform.SetParent(menu.transform, false);
        el.transform.localPosition = new Vector3(x, 1, 0);
        el.action_name = action;
        return el;
    }

    // A left or right click on the floor (or on a collider, which Unity then sends OnMouseDown).
    public static void Click(float x, float y, int button = 0, GameObject on = null)
    {
        // Press and release fall on separate frames, so code that reads the button sees both the
        // down and the up.
        Host.SetMousePosition(Screen(x, y));
        Host.SetMouseButton(button, true);
        if (on != null) on.SendMessage("OnMouseDown");
        Host.Frame();
        Host.SetMouseButton(button, false);
        Host.Frame();
    }
}

// Jobs 3, 4 and 34: walking, exploring an object, leaving a location, death.
public class HeroTests : EngineFixture
{
    readonly Location loc;
    /// <summary>
    /// The fixture's constructor runs first, so each Location is built on a freshly reset engine.
    /// </summary>
    public HeroTests() { loc = new Location(); }

    [Fact]
    public void FloorClickWalksTheHeroThere()
    {
        // One frame lets the components start before the first click.
        Host.Frame();
        Location.Click(4, -1);
        Assert.True(loc.movement.inProcess);
        Assert.Equal("walk10", loc.Track0);
        Host.Run(1.2f);
        Assert.False(loc.movement.inProcess);
        Assert.Equal(4f, loc.hero.transform.position.x, 3);
        Assert.Equal(-2f, loc.hero.transform.position.y, 3);
    }

    [Fact]
    public void WalkIsClampedToMoveZoneAndShortStepsAreIgnored()
    {
        Host.Frame();
        Location.Click(9, -1);
        Host.Run(2);
        Assert.Equal(6f, loc.hero.transform.position.x, 3);

        // From 6, a click at 4.5 is only a 1.5-unit step, which the hero ignores.
        Location.Click(4.5f, -1);
        Assert.False(loc.movement.inProcess);
        Assert.Equal(6f, loc.hero.transform.position.x, 3);
    }

    [Fact]
    public void RightClickStopsTheWalk()
    {
        Host.Frame();
        Location.Click(-5, -1);
        Host.Run(0.3f);
        Location.Click(-5, -1, 1);
        float x = loc.hero.transform.position.x;
        // After about 0.3 s of walking left from 0 the hero has covered some ground but is well
        // short of -5.
        Assert.InRange(x, -2f, -0.5f);
        Host.Run(1);
        Assert.Equal(x, loc.hero.transform.position.x);
        Assert.Equal("idle", loc.Track0);

        // The stopped walk's target can be asked for again.
        Location.Click(-5, -1);
        Host.Run(2);
        Assert.Equal(-5f, loc.hero.transform.position.x, 3);
    }

    [Fact]
    public void DarkZoneStopsAndBlocksItsDirectionAndRunsItsAction()
    {
        var zone = new GameObject("dark").AddComponent<DarkZone>();
        // Only movement to the right is blocked.
        zone.right_prohibited = true;
        zone.action = Location.Anim("too_dark", "shiver");
        Host.Frame();

        Location.Click(5, -1);
        Host.Run(0.2f);
        // The trigger entry is sent by hand 0.2 s into the walk to the right.
        zone.gameObject.SendMessage("OnTriggerEnter2D", loc.hero.GetComponent<Collider2D>());
        float x = loc.hero.transform.position.x;
        Host.Run(0.3f);
        Assert.Equal(x, loc.hero.transform.position.x);
        Assert.Equal("shiver", loc.Track0);
        // Shiver's end, about 0.5 s in, completes the zone's action: counter 1, no action running.
        Host.Run(0.5f);
        Assert.Equal(1, Storage.Instance.get("too_dark"));
        Assert.False(loc.actions.actionActive);

        // A second walk right is stopped at once and runs the zone's action again, so the counter
        // reaches 2.
        Location.Click(5, -1);
        Host.Run(0.8f);
        Assert.Equal(x, loc.hero.transform.position.x);
        Assert.Equal(2, Storage.Instance.get("too_dark"));

        // An action beyond the zone: the zone's action runs instead, then floor clicks walk again.
        var far = Location.Anim("far", "look");
        far.need_walk_close_ = true;
        // The standing spot at x 5 lies on the blocked side of the zone.
        far.pos = new Vector2(5, -2);
        loc.actions.call_action(far);
        Host.Run(1);
        Assert.Equal(3, Storage.Instance.get("too_dark"));

        Location.Click(-4, -1);
        Host.Run(2);
        Assert.Equal(-4f, loc.hero.transform.position.x, 3);

        // Same when the zone stops the walk to it.
        var c = loc.hero.GetComponent<Collider2D>();
        // Leaving the zone lifts the block, so the walk to far starts; re-entering 0.2 s later
        // stops it on the way.
        zone.gameObject.SendMessage("OnTriggerExit2D", c);
        loc.actions.call_action(far);
        Host.Run(0.2f);
        zone.gameObject.SendMessage("OnTriggerEnter2D", c);
        Host.Run(1);
        Location.Click(-6, -1);
        Host.Run(1);
        Assert.Equal(-6f, loc.hero.transform.position.x, 3);
        // far never ran in either case.
        Assert.Equal(0, Storage.Instance.get("far"));
    }

    ActiveObject Box()
    {
        var obj = TestScene.Thing("box");
        obj.transform.position = new Vector3(3, -1, 0);
        obj.desc = "An old box";
        var look = Location.Anim("box_looked", "look");
        look.need_walk_close_ = true;
        // The look action first walks the hero to x 1.5, short of the box at x 3.
        look.pos = new Vector2(1.5f, -2);
        obj.actions = new Actions { look_obj = look.gameObject };
        return obj;
    }

    [Fact]
    public void HoverHighlightsAndShowsTheDescription()
    {
        var box = Box();
        Host.Frame();
        var spr = box.GetComponent<SpriteRenderer>();
        // Material names show the highlight state: "common" normally, "highlight" under the mouse.
        Assert.Equal("common", spr.material.name);

        Host.SetMousePosition(Location.Screen(3, -1));
        box.gameObject.SendMessage("OnMouseEnter");
        Assert.Equal("highlight", spr.material.name);
        Assert.Equal("An old box", loc.desc.text);

        box.gameObject.SendMessage("OnMouseExit");
        Assert.Equal("common", spr.material.name);
        Assert.Equal("", loc.desc.text);
    }

    [Fact]
    public void ClickOpensTheMenuAndLookRunsAfterWalkingClose()
    {
        var box = Box();
        Host.Frame();
        Host.SetMousePosition(Location.Screen(3, -1));
        box.gameObject.SendMessage("OnMouseEnter");
        Location.Click(3, -1, 0, box.gameObject);
        Assert.True(loc.explorer.isOpened());
        Assert.Equal(3f, loc.explorer.transform.position.x, 3);
        Assert.True(loc.get_el.gameObject.activeSelf);
        Assert.False(loc.talk_el.gameObject.activeSelf);
        // Opening the menu does not start a walk.
        Assert.False(loc.movement.inProcess);

        // The opening animation ends; the mouse leaves the box for the eye above it.
        loc.explorer.gameObject.SendMessage("onEnter");
        box.gameObject.SendMessage("OnMouseExit");
        Host.SetMousePosition(Location.Screen(3, 0));
        Host.Frame();
        Assert.True(loc.explorer_anim.GetBool("eye"));

        Location.Click(3, 0, 0, loc.look_el.gameObject);
        Assert.False(loc.explorer.isOpened());
        Assert.True(loc.movement.inProcess);
        Assert.True(loc.actions.haveCurAction());
        Host.Run(0.6f);
        Assert.Equal(1.5f, loc.hero.transform.position.x, 3);
        Assert.Equal("look", loc.Track0);
        // By 0.6 s the hero has reached x 1.5 and started look, but the counter waits for the
        // animation to finish.
        Assert.Equal(0, Storage.Instance.get("box_looked"));
        Host.Run(0.6f);
        Assert.Equal(1, Storage.Instance.get("box_looked"));
        Assert.False(loc.actions.haveCurAction());
        // The box's collider is enabled once the action is over, so the box can be clicked again.
        Assert.True(box.GetComponent<Collider2D>().enabled);

        // Opened again, the menu has no verb chosen: a floor click closes it and walks.
        Location.Click(3, -1, 0, box.gameObject);
        box.gameObject.SendMessage("OnMouseExit");
        Location.Click(-3, -1);
        Assert.False(loc.explorer.isOpened());
        Host.Run(2);
        Assert.Equal(-3f, loc.hero.transform.position.x, 3);
        Assert.Equal(1, Storage.Instance.get("box_looked"));
    }

    [Fact]
    public void PortalSavesAndLoadsItsLocation()
    {
        // Scene 2 builds a fresh Location, so the next scene has its own hero at x 0.
        Host.RegisterScene(2, "yard", () => new Location());
        var portal = new GameObject("door").AddComponent<LocationPortal>();
        portal.scene_id = 2;
        Host.Frame();
        Location.Click(4, -1);
        Host.Run(1.2f);

        // use writes the save at once and sets loading; the scene changes on the next frame, which
        // destroys the old hero, and loading clears a frame after that.
        portal.use();
        Assert.True(GameMaster.instance.loading);
        Assert.True(File.Exists(Path.Combine(save_dir, "save.file")));
        Host.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(loc.hero == null);
        Host.Frame();
        Assert.False(GameMaster.instance.loading);
        // The new location's hero stands where the scene puts him, while the save still holds x 4.
        Assert.Equal(0f, MainCharacter.Instance.transform.position.x);

        Storage.Instance.Load();
        Assert.Equal(4f, ((Vector2)Storage.Instance.data.position).x, 3);
    }

    [Fact]
    public void ExitToMenuAsksThenSavesAndLoadsTheMenu()
    {
        Host.RegisterScene(1, "menu", () => new GameObject("main_menu"));
        Host.RegisterScene(2, "hall", () => new Location());
        // Starting in the hall makes it the location the save records as cur_location.
        SceneManager.LoadScene(2);
        Host.Frame();
        var settings = new GameObject("settings").AddComponent<SettingsMenuManager>();
        settings.controlable = true;
        settings.paused = new UnityEngine.Audio.AudioMixerSnapshot();
        settings.settingsObj = new GameObject("pause_menu");
        settings.pages = new[] { new SettingsPage { page = settings_pages.settings, gameObject = new GameObject("page") } };
        var confirmer = TestScene.Confirmer();
        var exit = new GameObject("exit").AddComponent<Button>();
        exit.onClick.AddListener(settings.try_exit_menu);
        var yes = confirmer.confirm_text_obj.gameObject.AddComponent<Button>();
        yes.onClick.AddListener(confirmer.confirm);
        Host.Frame();
        Location.Click(4, -1);
        Host.Run(1.2f);
        // Pressing the exit button opens the pause menu and stops time.
        Host.SetButton(Buttons.exit, true);
        Host.Frame();
        Assert.Equal(0, Time.timeScale);

        exit.onClick.Invoke();
        Host.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // Asking alone changes nothing: the same scene, and no save yet.
        Assert.False(File.Exists(Path.Combine(save_dir, "save.file")));

        yes.onClick.Invoke();
        Host.Frame();
        // Confirming saves, loads the menu scene and sets time running again.
        Assert.True(File.Exists(Path.Combine(save_dir, "save.file")));
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("main_menu"));
        Assert.True(GameMaster.instance.loading);
        Assert.Equal(1, Time.timeScale);

        // Continue, in this run and after a restart: the hero stands where the game was saved.
        for (int run = 0; run < 2; run++)
        {
            SceneManager.LoadScene(Storage.Instance.data.cur_location);
            Host.Frame();
            // Two frames, as in the portal test, before the hero's position is checked.
            Host.Frame();
            Assert.Equal(4f, MainCharacter.Instance.transform.position.x, 3);
            if (run == 1)
            {
                // A new game in the same run: the hero stands where the scene puts him.
                Storage.Instance.delete();
                Storage.Instance.start_new();
                SceneManager.LoadScene(2);
                Host.Frame();
                Host.Frame();
                Assert.Equal(0f, MainCharacter.Instance.transform.position.x, 3);
            }
            // Reset stands in for a restart; the save folder and the hall scene are set up again,
            // so the next pass continues from the file on disk.
            Host.Reset();
            Application.persistentDataPath = save_dir;
            Host.RegisterScene(2, "hall", () => new Location());
        }
    }

    [Fact]
    public void DeathStopsTheHeroForGoodAndRaisesDeath()
    {
        var camera_fx = new GameObject("camera_fx");
        var fx = camera_fx.AddComponent<Animator>();
        // CutsceneAnimatorHandler lets Death raise the "death" flag on the camera_fx Animator.
        camera_fx.AddComponent<CutsceneAnimatorHandler>();
        Host.Frame();
        Location.Click(5, -1);
        Host.Run(0.3f);

        // Death comes in the middle of a walk; the hero must not take another step.
        loc.hero.Death();
        Assert.True(loc.hero.killed);
        Assert.True(fx.GetBool("death"));
        float x = loc.hero.transform.position.x;
        Host.Run(1);
        Assert.Equal(x, loc.hero.transform.position.x);

        // Floor clicks after death do not move him.
        Location.Click(-4, -1);
        Host.Run(1);
        Assert.Equal(x, loc.hero.transform.position.x);
    }
}
