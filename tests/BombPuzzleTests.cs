/*
 * Drives a bomb-defusal scene built entirely in code through its three stages: wires, coloured
 * squares and sliders. It checks the timer display, the casing animator, the stage lights and
 * every losing move. Build wires all objects into the BombPuzzle and runs one frame. Open, Next,
 * CutWires, ClearSquares, TurnCircle and DragSlide then move the puzzle on by sending the same
 * messages and pointer events the scene would. Every test calls Build first, because the helpers
 * read the fields it fills, and calls Open before any move that should count.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class BombPuzzleTests : EngineFixture
{
    Camera cam;
    MainCharacter hero;
    BombPuzzle bomb;
    TextMeshProUGUI[] digits;
    GameObject[] stages;
    BombWire[] wires;
    /// <summary>
    /// Holds 24 coloured squares, eight rounds of red, green and blue in that order, so squares[i]
    /// has colour i % 3. The explosive square is kept apart, so ClearSquares never picks it.
    /// </summary>
    List<BombPuzzleSqaureEl> squares = new List<BombPuzzleSqaureEl>();
    BombPuzzleSqaureEl explosive;
    BombPuzzleCheck[] checks;
    BombPuzzleSliderSlide slide;
    BombPuzzleSliderCircle[] circles;
    BombButton button;
    /// <summary>
    /// Set only by the "death" listener that Build registers, so it reports any death after Build.
    /// </summary>
    bool died;

    /// <summary>
    /// Turns a world x on the y = 0 line into screen coordinates through the test camera, so drag
    /// code that reads the mouse sees that world point; cam must already exist.
    /// </summary>
    void Mouse(float x) => Host.SetMousePosition(cam.WorldToScreenPoint(new Vector3(x, 0, 0)));

    // The bomb location: camera, hero, cursor, timer digits, the bomb with casing, lights, three stages and the button.
    void Build()
    {
        cam = Add<Camera>("cam");
        cam.tag = "MainCamera";
        hero = TestScene.Hero(new SkeletonData().Add("idle", 2).Add("earth_off", 0.1f));
        TestScene.Cursor();

        // Display joins these four texts in index order, so "0800" means d0 shows "0", d1 "8", and
        // so on.
        digits = Enumerable.Range(0, 4).Select(i => Add<TextMeshProUGUI>("d" + i)).ToArray();
        Add<BombTimer>("timer").chars = digits;
        bomb = Add<BombPuzzle>("bomb");
        var go = bomb.gameObject;
        go.AddComponent<Animator>();
        bomb.carcas_anim = Add<Animator>("carcas", go);
        bomb.boom_obj = new GameObject("boom");
        bomb.boom_obj.SetActive(false);
        bomb.lights = Enumerable.Range(0, 3).Select(i => new GameObject("light" + i)).ToArray();

        var one = Add<BombPuzzleWires>("wires", go);
        // Each wire carries an Image so a cut shows as Image.enabled turning false. Wire 2 is the
        // danger wire, wires 0 and 1 are the solution, and wire 3 is neither.
        wires = Enumerable.Range(0, 4).Select(i => Add<Image>("wire" + i, one.gameObject).gameObject.AddComponent<BombWire>()).ToArray();
        wires[2].danger = true;
        one.solution = new[] { wires[0], wires[1] };

        var two = Add<BombPuzzleSquares>("squares", go);
        var types = new[] { bombSqaureType.red, bombSqaureType.green, bombSqaureType.blue };
        two.highlighters = types.Select(t => new BombSquareTypeHighlighter { type = t, obj = new GameObject(t + "_hl") }).ToArray();
        BombPuzzleSqaureEl Square(bombSqaureType t)
        {
            var sq = Add<Image>("sq", two.gameObject).gameObject.AddComponent<BombPuzzleSqaureEl>();
            sq.type = t;
            sq.highlighter = new GameObject("hl");
            return sq;
        }
        // Colours repeat red, green, blue per round, so any three consecutive squares from index 0
        // form one group of each colour.
        for (int i = 0; i < 8; i++) foreach (var t in types) squares.Add(Square(t));
        explosive = Square(bombSqaureType.explosive);

        var three = Add<BombPuzzleSliders>("sliders", go);
        three.checksAnim = Add<Animator>("checks", three.gameObject);
        three.circleAnim = Add<Animator>("circles", three.gameObject);
        checks = new[] { "left_trigger", "right_trigger", "middle_trigger" }.Select(n =>
        {
            var ch = Add<BombPuzzleCheck>(n, three.gameObject);
            ch.check_name = n;
            ch.on = new GameObject(n + "_on");
            return ch;
        }).ToArray();
        // The slide starts at world x = -3, the point where DragSlide presses.
        var rt = Add<RectTransform>("slide", three.gameObject);
        rt.position = new Vector3(-3, 0, 0);
        slide = rt.gameObject.AddComponent<BombPuzzleSliderSlide>();
        slide.anim = rt.gameObject.AddComponent<Animator>();
        circles = new[] { "c1", "c2" }.Select(n =>
        {
            var ci = Add<BombPuzzleSliderCircle>(n, three.gameObject);
            ci.circle_name = n;
            // The angle each circle must reach; TurnCircle changes the circle's z rotation toward
            // or away from it.
            ci.right_rotation = 90;
            return ci;
        }).ToArray();

        // The order matches bombPuzzleType one, two, three, and the activeSelf arrays in the tests
        // follow it.
        stages = new[] { one.gameObject, two.gameObject, three.gameObject };
        bomb.puzzles = new[] { bombPuzzleType.one, bombPuzzleType.two, bombPuzzleType.three }
            .Select((t, i) => new BombPuzzleObj { type = t, gameObject = stages[i] }).ToArray();
        button = Add<BombButton>("button");
        button.first = new GameObject("up");
        button.second = new GameObject("down");
        // Registered before the first frame so a death raised at any later point sets the flag.
        EventManager.StartListening("death", () => died = true);
        // One frame lets the components start; afterwards only the first stage light is on.
        Host.Frame();
    }

    bool CasingOpen => bomb.carcas_anim.GetBool("open");
    string Display => string.Concat(digits.Select(d => d.text));

    // The bomb appears 2 s in, the casing opens (animation events) and the countdown starts.
    void Open()
    {
        // Runs just past the 2 s delay before the bomb is shown. The two messages below stand in
        // for the animation events that show the bomb and open the casing.
        Host.Run(2.1f);
        bomb.SendMessage("onShow");
        bomb.SendMessage("onCarcasOpen");
    }

    void Next()
    {
        // This is the message the casing sends once it has closed. The 0.6 s wait lets the next
        // stage switch in, and the tests then expect the casing open again.
        bomb.SendMessage("onCarcasHide");
        Host.Run(0.6f);
    }

    void CutWires()
    {
        // The wires are cut in the reverse order of the solution array, and the stage still counts
        // as solved.
        wires[1].OnPointerDown(Pointer());
        wires[0].OnPointerDown(Pointer());
    }

    void ClearSquares()
    {
        // Selecting every coloured square in list order feeds the puzzle complete red, green and
        // blue triples, which clears them all.
        foreach (var sq in squares) sq.select();
    }

    void TurnCircle(int i, PointerEventData.InputButton b = PointerEventData.InputButton.Left) => circles[i].OnPointerClick(Pointer(b));

    /// <summary>
    /// Press at x = -3, move to x = 1, let one frame update the drag, then release. The main test
    /// expects the slide to settle near x = 0.73, not at the release point.
    /// </summary>
    void DragSlide()
    {
        Mouse(-3);
        slide.OnPointerDown(Pointer());
        Mouse(1);
        Host.Frame();
        slide.OnPointerUp(Pointer());
    }

    [Fact]
    public void TimerCountsDownAndTheThreeStagesSolveInTurn()
    {
        Build();
        Assert.Equal(new[] { true, false, false }, bomb.lights.Select(l => l.activeSelf));
        Open();
        Assert.Equal("0800", Display);
        Assert.True(bomb.GetComponent<Animator>().GetBool("show"));
        Assert.True(ActionsManager.Instance.custom_action);
        Assert.True(CasingOpen);
        Assert.Equal(new[] { true, false, false }, stages.Select(s => s.activeSelf));
        Host.Run(1.5f);
        // Fixes the exact display 1.5 s after opening, so any change to the timer's start value or
        // step shows up here.
        Assert.Equal("0758", Display);

        CutWires();
        Assert.False(wires[0].GetComponent<Image>().enabled);
        Assert.False(CasingOpen);
        Next();
        Assert.True(CasingOpen);
        Assert.Equal(new[] { false, true, false }, stages.Select(s => s.activeSelf));
        Assert.True(bomb.lights[1].activeSelf);

        ClearSquares();
        Assert.False(squares[5].GetComponent<Image>().enabled);
        Assert.False(CasingOpen);
        Next();
        Assert.Equal(new[] { false, false, true }, stages.Select(s => s.activeSelf));

        // Only the left and right triggers are switched on; the sliders test shows that also
        // switching on the middle one keeps the stage unsolved.
        checks[0].onClick();
        checks[1].onClick();
        DragSlide();
        Assert.Equal(0.73f, slide.transform.position.x, 3);
        TurnCircle(0);
        TurnCircle(1);
        // After the last circle turn the casing is still open at 1.1 s and has closed by 1.7 s, so
        // solving the final stage closes it after a delay.
        Host.Run(1.1f);
        Assert.True(CasingOpen);
        Host.Run(0.6f);
        Assert.False(CasingOpen);
        // With no stage left, a casing-hide message hides the whole bomb instead of showing
        // another stage.
        bomb.SendMessage("onCarcasHide");
        Assert.False(bomb.GetComponent<Animator>().GetBool("show"));
        Assert.False(hero.killed || died || bomb.boom_obj.activeSelf);
        Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
    }

    [Theory]
    [InlineData("danger wire")]
    [InlineData("explosive square")]
    [InlineData("button")]
    public void AWrongMoveSetsOffTheBombAndKillsTheHero(string move)
    {
        Build();
        Open();
        if (move == "danger wire") wires[2].OnPointerDown(Pointer());
        if (move == "explosive square")
        {
            CutWires();
            Next();
            explosive.select();
        }
        if (move == "button")
        {
            // Pressing alone does nothing; the death comes on release.
            button.down();
            Assert.False(died);
            button.up();
        }
        Assert.True(bomb.boom_obj.activeSelf);
        Assert.True(hero.killed);
        Assert.True(died);
    }

    [Fact]
    public void WiresCountOnlyWhileActiveAndOnlyTheExactSet()
    {
        Build();
        // A cut before Open is ignored and the wire's image stays visible.
        wires[0].OnPointerDown(Pointer());
        Assert.True(wires[0].GetComponent<Image>().enabled);
        Open();
        // Cutting neutral wire 3 before the two solution wires spoils the exact set, so the stage
        // stays open without killing the hero.
        wires[3].OnPointerDown(Pointer());
        CutWires();
        Assert.True(CasingOpen);
        Assert.False(died);
    }

    [Fact]
    public void SquaresClearOnlyInGroupsOfThreeDifferentColours()
    {
        Build();
        Open();
        CutWires();
        Next();
        // Squares 0 and 3 are both red, so this three-pick holds a duplicate colour: nothing
        // clears and square 0 ends unhighlighted.
        squares[0].select();
        squares[3].select();
        squares[1].select();
        Assert.All(new[] { 0, 1, 3 }, i => Assert.True(squares[i].GetComponent<Image>().enabled));
        Assert.False(squares[0].highlighter.activeSelf);
        // Selecting square 0 twice still leaves it in the next group, since 0, 1 and 2 then clear
        // together.
        squares[0].select();
        squares[0].select();
        squares[1].select();
        squares[2].select();
        Assert.False(squares[0].GetComponent<Image>().enabled);
        Assert.False(squares[2].highlighter.activeSelf);
        ClearSquares();
        Assert.False(CasingOpen);
    }

    [Fact]
    public void SlidersNeedExactlyTheTwoTriggersAndTwoCirclesAtTheirAngle()
    {
        Build();
        Open();
        CutWires();
        Next();
        ClearSquares();
        Next();
        // With all three triggers on, the stage is not solved even though the slide and circles
        // are right.
        foreach (var ch in checks) ch.onClick();
        DragSlide();
        TurnCircle(0);
        TurnCircle(1);
        Host.Run(1.7f);
        Assert.True(CasingOpen);

        // A second left turn moves c2 off its target; switching the middle trigger off afterwards
        // is not enough to solve the stage.
        TurnCircle(1);
        Host.Run(1.1f);
        checks[2].onClick();
        Host.Run(0.6f);
        Assert.True(CasingOpen);

        // The right button turns c2 back, and with c2 back at 90 the stage is solved.
        TurnCircle(1, PointerEventData.InputButton.Right);
        Host.Run(1.7f);
        Assert.False(CasingOpen);
        // a target of 0 is met just under 360
        circles[0].right_rotation = 0;
        // 89.99 turned back by 90 ends near -0.01, read as 359.99 in Euler angles.
        circles[0].transform.eulerAngles = new Vector3(0, 0, 89.99f);
        TurnCircle(0, PointerEventData.InputButton.Right);
        Host.Run(1.1f);
        Assert.True(Singleton<BombPuzzleSliders>.Instance.circleAnim.GetBool("c1"));
    }
}
