/*
 * Builds the wire puzzle panel in the constructor and plays it by calling the detectors' click
 * methods. Clicking a wire's button picks that wire up, and clicking a hole then plugs it in or
 * plays the error sound. The puzzle maps each busy hole to the wire in it. Each slot groups holes,
 * and its lamp lights when the plugged colours make the slot's colour. When all six lamps are lit,
 * the puzzle gives its rewards, closes and stops being the current action.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 18: the wire puzzle panel as its scene holds it, played through the detectors' click methods
// as the UI buttons call them. Holes 0 and 1 feed the purple slot; 2..6 are the red, blue,
// yellow, orange and green slots.
public class WirePuzzleTests : EngineFixture
{
    readonly Location loc;
    readonly GameObject root;
    readonly CustomCursor cursor;
    readonly WirePuzzle puzzle;
    readonly WirePuzzleSolutionController sol;
    readonly WirePuzzleAction action;
    readonly AudioSource efx;
    readonly WireAreaDetector[] holes;
    /// <summary>
    /// red2 and blue2 repeat the reach of red and blue, so separate wires can fill the red and blue
    /// slots while red and blue fill purple.
    /// </summary>
    readonly WirePuzzleVariantMain red, blue, red2, blue2, yellow, orange, green;

    /// <summary>
    /// Objects default to the panel root, so they become active and inactive with it.
    /// </summary>
    GameObject Child(string name, GameObject parent = null) => TestScene.Child(name, parent ?? root);

    WirePuzzleVariantHoles Image(string name, WireAreaDetector hole = null) =>
        new WirePuzzleVariantHoles { areaDetector = hole, wire_solution = Child(name).AddComponent<Image>().gameObject };

    /// <summary>
    /// reach lists the holes the wire can plug into, each with its own image. holes must already be
    /// filled when this runs, which is why they are built before the wires.
    /// </summary>
    WirePuzzleVariantMain Wire(puzzle_color color, params int[] reach) => new WirePuzzleVariantMain
    {
        color = color,
        buttonDetector = Child(color + "_button").AddComponent<WireButtonDetector>(),
        empty_solution = Image(color + "_rest"),
        wirePuzzleVariantHoles = reach.Select(i => Image(color + "_in_" + i, holes[i])).ToArray(),
    };

    public WirePuzzleTests()
    {
        loc = new Location();
        cursor = Singleton<CustomCursor>.Instance;
        root = new GameObject("wire_puzzle");
        // The root stays inactive until every field is set, because Unity runs Awake on an
        // inactive object's components only once the object is activated.
        root.SetActive(false);
        var snd = new GameObject("sound").AddComponent<SoundManager>();
        efx = snd.efxSource = snd.gameObject.AddComponent<AudioSource>();
        cursor.wireRedTexture = Sprite.Blank("wire_red");
        cursor.wireBlueTexture = Sprite.Blank("wire_blue");
        Child("mixer").AddComponent<ColorMixer>();

        // Hole indices 0 to 6 match the slot layout described at the top of the file.
        holes = Enumerable.Range(0, 7).Select(i => Child("hole" + i).AddComponent<WireAreaDetector>()).ToArray();
        void Slot(puzzle_color color, params int[] at)
        {
            var slot = Child(color + "_slot").AddComponent<WirePuzzleSlot>();
            slot.color = color;
            slot.detectors = at.Select(i => holes[i]).ToArray();
        }
        // The purple slot is the only one with two holes, so its lamp depends on both wires
        // together.
        Slot(puzzle_color.purple, 0, 1);
        Slot(puzzle_color.red, 2);
        Slot(puzzle_color.blue, 3);
        Slot(puzzle_color.yellow, 4);
        Slot(puzzle_color.orange, 5);
        Slot(puzzle_color.green, 6);

        sol = Child("lamps").AddComponent<WirePuzzleSolutionController>();
        sol.highlter_solution = Child("highlighter").AddComponent<Animator>();
        sol.lamp_arr = System.Enum.GetValues<puzzle_color>().Select(c => new WirePuzzleLamp
            { color = c, img = Child(c + "_lamp").AddComponent<Image>() }).ToArray();
        // Lamps start at inactive_color, so Lamp comparisons hold before anything is plugged in.
        foreach (var lamp in sol.lamp_arr) lamp.img.color = sol.inactive_color;

        root.AddComponent<Animator>();
        puzzle = root.AddComponent<WirePuzzle>();
        // Red reaches holes 0 and 2, blue 1 and 3, and yellow 1 and 4. Only red and yellow can
        // both reach the purple slot's holes without blue.
        red = Wire(puzzle_color.red, 0, 2);
        blue = Wire(puzzle_color.blue, 1, 3);
        red2 = Wire(puzzle_color.red, 0, 2);
        blue2 = Wire(puzzle_color.blue, 1, 3);
        yellow = Wire(puzzle_color.yellow, 1, 4);
        orange = Wire(puzzle_color.orange, 5);
        green = Wire(puzzle_color.green, 6);
        puzzle.variants = new[] { red, blue, red2, blue2, yellow, orange, green };
        puzzle.skip_button = Child("skip");
        puzzle.put_in = new AudioClip { name = "put_in" };
        puzzle.put_out = new AudioClip { name = "put_out" };
        puzzle.put_error = new AudioClip { name = "put_error" };
        puzzle.rewards = new[] { new Reward("counters", "wires_solved", 1) };
        puzzle.achievment_reward = new[] { new Reward("counters", "wires_achievment", 1) };
        root.SetActive(true);

        // The action is added after the root is active, and one frame lets Start run. self_execute
        // then opens the panel and makes it the current action.
        action = new GameObject("wire_panel").AddComponent<WirePuzzleAction>();
        Host.Frame();
        action.self_execute();
    }

    /// <summary>
    /// First never fails here, because lamp_arr holds one lamp for every colour.
    /// </summary>
    Color Lamp(puzzle_color c) => sol.lamp_arr.First(l => l.color == c).img.color;

    /// <summary>
    /// The second click only plugs the wire in if the hole is within the wire's reach.
    /// </summary>
    void Plug(WirePuzzleVariantMain wire, int hole)
    {
        wire.buttonDetector.clicked();
        holes[hole].clicked();
    }

    [Fact]
    public void WiresPlugInLightLampsAndSixLampsWin()
    {
        Assert.True(root.GetComponent<Animator>().GetBool("open"));
        Assert.True(blue.empty_solution.wire_solution.activeSelf);

        // picking the blue wire up turns the cursor into it
        blue.buttonDetector.clicked();
        Assert.True(cursor.wire_cursor.enabled);
        Assert.Equal("wire_blue", cursor.wire_cursor.sprite.name);
        // the red slot's hole is out of its reach
        holes[2].clicked();
        Assert.Same(puzzle.put_error, efx.clip);
        Assert.False(puzzle.isAreaBusy(holes[2]));
        holes[1].clicked();
        Assert.Same(puzzle.put_in, efx.clip);
        Assert.Same(blue, puzzle.wire_area_button_dict[holes[1]]);
        Assert.True(blue.wirePuzzleVariantHoles[0].wire_solution.activeSelf);
        Assert.False(blue.empty_solution.wire_solution.activeSelf);
        Assert.True(cursor.cursor.enabled);
        Assert.Equal(sol.inactive_color, Lamp(puzzle_color.purple));

        // red beside blue mixes to purple: its lamp lights with the highlight
        Plug(red, 0);
        Assert.Equal(sol.active_color, Lamp(puzzle_color.purple));
        Assert.True(sol.highlter_solution.GetBool("highlight"));

        Plug(red2, 2);
        Plug(blue2, 3);
        Plug(yellow, 4);
        Plug(orange, 5);
        // Purple, red, blue, yellow and orange are lit at this point, and the panel is still the
        // current action.
        Assert.Equal(5, sol.active_lamps.Count);
        Assert.True(loc.actions.haveCurAction());
        Plug(green, 6);

        Assert.Equal(1, Storage.Instance.get("wires_solved"));
        Assert.Equal(1, Storage.Instance.get("wires_achievment"));
        Assert.False(root.GetComponent<Animator>().GetBool("open"));
        Assert.False(loc.actions.haveCurAction());
    }

    [Fact]
    public void ColoursMixOnlyToTheirOwnSum()
    {
        Plug(red, 0);
        // Red and yellow sit in the purple slot but light neither purple nor orange. Orange has
        // its own hole, 5.
        Plug(yellow, 1);
        Assert.Equal(sol.inactive_color, Lamp(puzzle_color.purple));
        Assert.Equal(sol.inactive_color, Lamp(puzzle_color.orange));
        // blue takes hole 1 and yellow goes back to its button
        Plug(blue, 1);
        Assert.Equal(sol.active_color, Lamp(puzzle_color.purple));
        Assert.True(yellow.empty_solution.wire_solution.activeSelf);
        Assert.False(puzzle.isWireBusy(yellow));
    }

    [Fact]
    public void RightClickReturnsTheHeldWire()
    {
        Plug(red, 2);
        Assert.Equal(sol.active_color, Lamp(puzzle_color.red));
        // with nothing held, the plugged hole hands its wire back
        holes[2].clicked();
        Assert.True(cursor.wire_cursor.enabled);
        // The right button is held for one frame, which sends the held wire back to its button
        // with the put_out sound.
        Host.SetMouseButton(1, true);
        Host.Frame();
        Host.SetMouseButton(1, false);

        Assert.Same(puzzle.put_out, efx.clip);
        Assert.False(puzzle.isAreaBusy(holes[2]));
        Assert.True(red.empty_solution.wire_solution.activeSelf);
        Assert.Equal(sol.inactive_color, Lamp(puzzle_color.red));
        Assert.False(cursor.wire_cursor.enabled);
        // exit with a plugged wire in hand frees its hole too
        Plug(red, 2);
        holes[2].clicked();
        puzzle.exit();
        Assert.False(puzzle.isAreaBusy(holes[2]));
        Assert.Equal(sol.inactive_color, Lamp(puzzle_color.red));
    }

    [Fact]
    public void SkipAppearsAfterFiveSecondsAndConfirmingShowsTheHint()
    {
        var monolog = TestScene.Bubble();
        var bubble = monolog.gameObject;
        var line = monolog.textMesh.GetComponent<TextMeshPro>();
        var hint = new GameObject("hint3").AddComponent<MonologAction>();
        hint.monologManager = monolog;
        hint.self_deactivate = true;
        hint.cutscene_monolog = false;
        hint.monolog = TestScene.Json("hint3", "Смешай красный с синим.");
        // The confirmed skip is expected to play the hint at index 3, and the entries before it
        // are left empty.
        new GameObject("hints").AddComponent<MashaHints>().hints = new CommonAction[] { null, null, null, hint };
        var conf = TestScene.Confirmer();
        Host.Frame();

        // At 4 s the skip button is still hidden. By 6.1 s, past the 5 s mark, it shows.
        Host.Run(4);
        Assert.False(puzzle.skip_button.activeSelf);
        Host.Run(2.1f);
        Assert.True(puzzle.skip_button.activeSelf);

        // Confirming the skip plays the hint in the bubble but leaves the puzzle open and current.
        puzzle.confirm_exit();
        Assert.True(conf.anim.GetBool("show"));
        conf.confirm();
        Assert.Equal("Смешай красный с синим.", line.text);
        Assert.True(bubble.GetComponent<Animator>().GetBool("show"));
        // the puzzle stays open and current
        Assert.True(root.GetComponent<Animator>().GetBool("open"));
        Assert.True(loc.actions.haveCurAction());
    }
}
