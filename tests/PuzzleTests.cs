/*
 * Tests four puzzle components through the test host: the amulet, the ring puzzle, the book shelf
 * and the key book. Each test wires the puzzle's fields by hand and runs Host.Frame once so
 * start-up code sees them. It then drives the puzzle with ActionsManager.call_action, simulated
 * clicks or SendMessage, and checks animator flags, sprite names and Storage counters. The ring
 * tests share panel, circle and circleAction, which BuildCircles fills. They seed Random with 3 so
 * the shuffled start angles are the same on every run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static TestScene;

public class PuzzleTests : EngineFixture
{
    Camera cam;
    ActionsManager actions;

    // What every location holds: camera, cursor and the actions manager.
    void Location()
    {
        cam = Add<Camera>("cam");
        // The tag lets Camera.main find this camera.
        cam.tag = "MainCamera";
        actions = TestScene.Actions();
    }

    [Fact]
    public void AmuletCellsCycleOnClickAndAllMatchingWins()
    {
        Location();
        var amulet = Add<AmuletAnswer>("amulet");
        amulet.gameObject.AddComponent<Animator>();
        // Each blank sprite is named after its enum value, so the asserts can read a cell's
        // current state from its sprite name.
        amulet.colors = new[] { amulet_color.red, amulet_color.yellow }.Select(c => new AmuletColors { color = c, sprite = Sprite.Blank(c.ToString()) }).ToArray();
        amulet.shapes = new[] { amulet_shape.circle, amulet_shape.square }.Select(s => new AmuletShapes { shape = s, sprite = Sprite.Blank(s.ToString()) }).ToArray();
        amulet.hint = new GameObject("hint");
        // On the first open the counter is 0 and the hint stays hidden; it appears only after the
        // counter is set to 1.
        amulet.show_hint_condition = new[] { new Condition("counters", "amulet_hint", 1) };
        amulet.win_particles = Add<ParticleSystem>("particles");
        int won = 0;
        amulet.win_event = new UnityEvent();
        amulet.win_event.AddListener(() => won++);
        var color = Add<AmuletColorCell>("color", amulet.gameObject);
        color.sprite = color.gameObject.AddComponent<SpriteRenderer>();
        color.color = amulet_color.yellow;
        var shape = Add<AmuletShapeCell>("shape", amulet.gameObject);
        shape.sprite = shape.gameObject.AddComponent<SpriteRenderer>();
        shape.answer_shape = amulet_shape.square;
        var action = Add<AmuletAnswerAction>("amulet_action");
        Host.Frame();
        Assert.Equal("yellow", color.sprite.sprite.name);

        // Opening the puzzle shows its animator and keeps actionActive set until the win clears
        // it.
        actions.call_action(action);
        Assert.True(amulet.GetComponent<Animator>().GetBool("show"));
        Assert.False(amulet.hint.activeSelf);
        Assert.True(actions.actionActive);

        shape.gameObject.SendMessage("OnMouseDown");
        Assert.Equal("square", shape.sprite.sprite.name);
        Assert.Equal(0, won);
        // With two colours, a click on yellow wraps back to red, the first entry, and the test
        // expects this to complete the answer.
        color.gameObject.SendMessage("OnMouseDown");
        Assert.Equal("red", color.sprite.sprite.name);
        Assert.Equal(1, won);
        Assert.Equal(1, amulet.win_particles.playCount);
        Assert.False(amulet.GetComponent<Animator>().GetBool("show"));
        Assert.False(actions.actionActive);

        // The hint condition is read again on the next call_action, not at once.
        Storage.Instance.assign("counters", "amulet_hint", 1);
        actions.call_action(action);
        Assert.True(amulet.hint.activeSelf);
    }

    GameObject panel;
    CirclePuzzle circle;
    AmuletPuzzleAction circleAction;

    // The ring panel: an animated parent, the puzzle with its collider (radius 5) and five rings.
    void BuildCircles()
    {
        panel = new GameObject("panel");
        panel.AddComponent<Animator>();
        circle = Add<CirclePuzzle>("puzzle", panel);
        // The panel starts away from the origin; the test expects call_action to move it to zero.
        panel.transform.position = new Vector3(20, 0, 0);
        // Clicks farther than 5 from the centre are ignored, as the 5.5 click in the second ring
        // test checks.
        circle.gameObject.AddComponent<CircleCollider2D>().radius = 5;
        // ClickRing aims at distances 0.5, 1.5, 2.5, 3.5 and 4.5, so each ring index falls in its
        // own band between these bounds and the collider radius.
        circle.ranges = new float[] { 1, 2, 3, 4 };
        circle.circles = Enumerable.Range(0, 5).Select(i => new GameObject("ring" + i)).ToArray();
        // The reward and the condition use the same counter, so a won puzzle is rebuilt with every
        // ring at 0.
        circle.win_reward = new[] { new Reward("counters", "circles_done", 1) };
        circle.conditions = new[] { new Condition("counters", "circles_done", 1) };
        circle.win_particles = Add<ParticleSystem>("particles");
        circleAction = Add<AmuletPuzzleAction>("circle_action");
        circleAction.circle_puzzle = circle;
        Host.Frame();
    }

    float Angle(int ring) => circle.circles[ring].transform.rotation.eulerAngles.z;

    void ClickRing(int ring, int button)
    {
        // call_action has already moved the panel to the origin, so world x is the distance from
        // the centre. Host.Run(1.05f) waits out one 45 degree turn, because a click during a turn
        // is ignored.
        Host.SetMousePosition(cam.WorldToScreenPoint(new Vector3(ring + 0.5f, 0, 0)));
        Click(button);
        Host.Run(1.05f);
    }

    [Fact]
    public void CircleRingsShuffleTurnUnderTheMouseAndAllAtZeroWinOnce()
    {
        Random.InitState(3);
        Location();
        BuildCircles();
        // With seed 3, at least one ring must start off zero, or the test would prove nothing.
        Assert.Contains(Enumerable.Range(0, 5), r => Angle(r) > 1);
        actions.call_action(circleAction);
        Assert.True(panel.GetComponent<Animator>().GetBool("show"));
        Assert.Equal(Vector3.zero, panel.transform.position);

        for (int r = 0; r < 5; r++)
        {
            // The angle is read as a number of 45 degree steps. For example, 270 gives 6 steps, so
            // 8 − 6 = 2 clicks with button 0 turn the ring forward to 360. An angle of 90 gives 2
            // steps, so 2 clicks with button 1 turn it back to 0.
            int steps = Mathf.RoundToInt(Angle(r) / 45);
            for (int i = 0; i < (steps > 4 ? 8 - steps : steps); i++) ClickRing(r, steps > 4 ? 0 : 1);
            Assert.True(Angle(r) < 1);
        }
        // The reward is paid only once, even though the last ring reaching zero is the only moment
        // of winning.
        Assert.Equal(1, Storage.Instance.get("circles_done"));
        Assert.Equal(1, circle.win_particles.playCount);

        // After the win a click no longer turns the ring, and the counter stays at 1.
        ClickRing(0, 0);
        Assert.True(Angle(0) < 1);
        Assert.Equal(1, Storage.Instance.get("circles_done"));
        Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
    }

    [Fact]
    public void CirclePuzzleIgnoresClicksOutsideAndWhileTurningAndStartsSolvedOnceWon()
    {
        Random.InitState(3);
        Location();
        BuildCircles();
        actions.call_action(circleAction);
        var before = Enumerable.Range(0, 5).Select(Angle).ToArray();
        Host.SetMousePosition(cam.WorldToScreenPoint(new Vector3(5.5f, 0, 0)));
        Click();
        Host.SetMousePosition(cam.WorldToScreenPoint(new Vector3(0.5f, 0, 0)));
        // The second click comes before the turn ends, so only ring 0 moves, and by a single 45
        // degree step.
        Click();
        Click();
        Host.Run(1.05f);
        Assert.Equal((before[0] + 45) % 360, Angle(0), 2);
        Assert.Equal(before.Skip(1), Enumerable.Range(1, 4).Select(Angle));
        // a ring left just under 360 counts as aligned
        foreach (var c in circle.circles) c.transform.eulerAngles = Vector3.zero;
        // The other four rings are set to zero first, so ring 0 is the only one left to align.
        circle.circles[0].transform.eulerAngles = new Vector3(0, 0, 44.99f);
        ClickRing(0, 1);
        Assert.Equal(1, Storage.Instance.get("circles_done"));

        // Host.Reset empties the scene; pointing persistentDataPath back at save_dir lets Storage
        // read the same folder.
        Host.Reset();
        Application.persistentDataPath = save_dir;
        Storage.Instance.assign("counters", "circles_done", 1);
        Location();
        BuildCircles();
        Assert.All(Enumerable.Range(0, 5), r => Assert.Equal(0, Angle(r)));
    }

    [Fact]
    public void BookPuzzleSolvesOnTheExactSetOfBooks()
    {
        Location();
        var shelf = new GameObject("shelf");
        // The shelf is inactive while it is wired, so the new components do not wake until the
        // solution and rewards are set.
        shelf.SetActive(false);
        shelf.AddComponent<Animator>();
        var books = Enumerable.Range(0, 3).Select(i => Add<RectTransform>("book" + i, shelf).gameObject.AddComponent<BookPuzzleEl>()).ToArray();
        var manager = shelf.AddComponent<BookPuzzleManager>();
        manager.solution = new[] { books[0], books[2] };
        manager.rewards = new[] { new Reward("counters", "books_solved", 1) };
        shelf.SetActive(true);
        var action = Add<BookPuzzleAction>("book_action");
        action.manager = manager;
        Host.Frame();

        actions.call_action(action);
        var anim = shelf.GetComponent<Animator>();
        Assert.True(anim.GetBool("show"));
        var click = Pointer();
        books[1].OnPointerClick(click);
        // A clicked book drops to y −29.3 to show that it is picked.
        Assert.Equal(-29.3f, books[1].GetComponent<RectTransform>().anchoredPosition.y, 3);
        books[0].OnPointerClick(click);
        books[2].OnPointerClick(click);
        // Books 0 and 2 with book 1 also picked is not the solution; the set must match exactly.
        Assert.Equal(0, Storage.Instance.get("books_solved"));
        books[1].OnPointerClick(click);
        Assert.Equal(0f, books[1].GetComponent<RectTransform>().anchoredPosition.y, 3);
        Assert.Equal(1, Storage.Instance.get("books_solved"));
        Assert.False(anim.GetBool("show"));
        // Solving hides the shelf, but the action stays active until the onHide message arrives.
        Assert.True(actions.actionActive);
        shelf.SendMessage("onHide");
        Assert.False(actions.actionActive);
    }

    [Fact]
    public void BookKeysFollowTheSavedCounterAndAddToIt()
    {
        // The counter is set before Book exists, so its first frame loads 2 into the "keys"
        // parameter.
        Storage.Instance.assign("counters", "green_book_keys", 2);
        var book = new GameObject("book");
        var anim = book.AddComponent<Animator>();
        book.AddComponent<Book>();
        Host.Frame();
        Assert.Equal(2, anim.GetInteger("keys"));
        book.SendMessage("inc_keys");
        Assert.Equal(3, anim.GetInteger("keys"));
        Assert.Equal(3, Storage.Instance.get("green_book_keys"));
    }
}
