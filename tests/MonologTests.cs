/*
 * Exercises the game's text presenters: the hero's speech bubble, the picture monolog, the choice
 * list, the angel/demon remark and the yes/no confirmer. Each is started through its action's
 * self_execute or startMonolog. Each is then advanced with clicks, Host time and animation events
 * (onHidePrev, onShowNext) sent directly with SendMessage. Every test first builds the same
 * Location. Visibility is read from the Animator bools "show" and "show_next" through Shows and
 * Next. The closing theory checks how a long text is cut into parts for the bubble and for the
 * picture.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class MonologTests : EngineFixture
{
    /// <summary>
    /// door1 is 38 characters and door2 is 40. Joined with a space they make 79, over the
    /// 60-character bubble limit, so they split into two parts.
    /// </summary>
    const string door1 = "Какая странная дверь, вся в царапинах.", door2 = "Кто-то очень хотел войти. Интересно, кто.";
    const string cellar1 = "Старый подвал пах сыростью и мышами, а в дальнем углу под брезентом что-то тихо гудело. Я подошёл ближе.";
    const string cellar2 = "Кто-то стоял за моей спиной и дышал.";
    MainCharacter hero;
    TextMeshPro bubble_text;
    TextMeshProUGUI picture_text;

    /// <summary>
    /// Adds a UI child named name under parent and returns the requested component on it.
    /// </summary>
    static T Text<T>(GameObject parent, string name) where T : Component => Ui(name, parent.transform).AddComponent<T>();

    // Camera, hero with his speech bubble, actions and cursor, as every location holds them.
    void Location()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        hero = new GameObject("hero").AddComponent<MainCharacter>();
        hero.monologManager = TestScene.Bubble(hero.gameObject);
        bubble_text = hero.monologManager.textMesh.GetComponent<TextMeshPro>();
        TestScene.Actions();
    }

    MonologPictureManager Picture()
    {
        // A 2:1 sprite named "cellar". The third argument of Json in the picture tests refers to
        // that name.
        var cellar = Sprite.Create(new Texture2D(2000, 1000), new Rect(0, 0, 2000, 1000), Vector2.zero);
        cellar.name = "cellar";
        // The picture monolog finds its image by name among this storage's sprites.
        Inactive<DialogImagesStorage>(Vector3.zero, i => i.sprites = new[] { cellar });
        var root = Ui("picture");
        root.AddComponent<Animator>();
        var picture = root.AddComponent<MonologPictureManager>();
        picture_text = Text<TextMeshProUGUI>(root, "text");
        picture.textMesh = picture_text.gameObject;
        picture.image = Text<Image>(root, "image");
        return picture;
    }

    /// <summary>
    /// Presenters signal visibility through Animator bools; these helpers read them.
    /// </summary>
    static bool Shows(Component c) => c.GetComponent<Animator>().GetBool("show");
    static bool Next(Component c) => c.GetComponent<Animator>().GetBool("show_next");

    [Fact]
    public void MonologSplitsOverHeroWithLipSyncAdvancesByTimeOrClickAndFinishes()
    {
        Location();
        // The skeleton has four 0.1 s lipsing poses for the lips, plus idle, earth_off and walk10.
        // The lips play on track 1.
        var skeleton = TestScene.Body(hero.gameObject, new SkeletonData().Add("idle", 1).Add("earth_off", 1)
            .Add("lipsing_1", .1f).Add("lipsing_2", .1f).Add("lipsing_3", .1f).Add("lipsing_4", .1f).Add("walk10", 1)).anim_list[0].skeletonAnimation;
        // Points the lip animation at the hero, so it plays on his own skeleton.
        hero.monologManager.lipsing = hero.gameObject;
        var move = hero.characterMovement = hero.gameObject.AddComponent<CharacterMovement>();
        // At speed 4, the 2-unit walk to the window from the origin takes about 0.5 s, within the
        // later 1 s run.
        move.speed = 4;
        move.force_walk_anim_ = "";
        var door = new GameObject("door").AddComponent<MonologAction>();
        door.monolog = Json("mono_door", door1 + " " + door2);
        door.cutscene_monolog = false;
        door.reward = new[] { new Reward("counters", "door_seen", 1) };
        var bubble = hero.monologManager;
        Host.Frame();

        // The first part shows at once, and this action's reward is paid at the start. The picture
        // monolog instead pays only when it closes.
        door.self_execute();
        Assert.Equal(door1, bubble_text.text);
        Assert.True(Shows(bubble));
        Assert.Equal(1, Storage.Instance.get("door_seen"));

        // The lips move while the part is spoken, then rest on the first pose.
        var lips = skeleton.AnimationState.GetCurrent(1);
        // After 0.3 s, the track-1 entry has already been replaced, so the lips are cycling. By
        // 2.7 s the entry is lipsing_1, and it is unchanged 0.5 s later: the lips are at rest.
        Host.Run(.3f);
        Assert.NotSame(lips, skeleton.AnimationState.GetCurrent(1));
        Host.Run(2.4f);
        lips = skeleton.AnimationState.GetCurrent(1);
        Assert.Equal("lipsing_1", lips.Animation.Name);
        Host.Run(.5f);
        Assert.Same(lips, skeleton.AnimationState.GetCurrent(1));

        // After five seconds the bubble hides; its hide animation's event swaps in the next part.
        Assert.False(Next(bubble));
        // At 4.7 s show_next is still off; by 6.7 s the 5 s timer has set it.
        Host.Run(2f);
        Assert.True(Next(bubble));
        // Cleared so that any later show_next check reflects only new requests.
        bubble.GetComponent<Animator>().ResetTrigger("show_next");
        bubble.SendMessage("onHidePrev");
        Assert.Equal(door2, bubble_text.text);

        // Clicks skip only once the show animation has reported in; the last part's skip finishes.
        Click();
        Assert.True(Shows(bubble));
        bubble.SendMessage("onShowNext");
        Click();
        Assert.False(Shows(bubble));
        Assert.False(ActionsManager.Instance.haveCurAction());

        // A second monolog that walks the hero close, chosen by a click, starts once he is there.
        var window = new GameObject("window").AddComponent<MonologAction>();
        window.monolog = Json("mono_window", door1);
        window.need_walk_close_ = true;
        window.pos = new Vector2(2, 0);
        // The button is held only during the first frame after self_execute, then released.
        Host.SetMouseButton(0, true);
        window.self_execute();
        Host.Frame();
        Host.SetMouseButton(0, false);
        Host.Run(1);
        Assert.Equal(door1, bubble_text.text);
        Assert.True(Shows(bubble));

        // A forced close drops the monolog's other parts and its timer.
        ActionsManager.Instance.forced_call_action(door);
        Host.Run(3);
        ActionsManager.Instance.forced_call_action(door);
        Assert.Equal(door1, bubble_text.text);
        Host.Run(3);
        Assert.False(Next(bubble));
    }

    [Fact]
    public void PictureMonologTypesPartsAndRewardsAtTheEnd()
    {
        Location();
        var picture = Picture();
        var photo = new GameObject("photo").AddComponent<MonologPictureAction>();
        photo.monolog = Json("mono_cellar", cellar1 + " " + cellar2, "cellar");
        photo.rewards = new[] { new Reward("counters", "cellar_seen", 1) };
        Host.Frame();

        // The 2000×1000 sprite is shown at 2048×1024, keeping its 2:1 aspect.
        photo.self_execute();
        Assert.True(Shows(picture));
        Assert.Equal("cellar", picture.image.sprite.name);
        Assert.Equal(new Vector2(2048, 1024), picture.image.rectTransform.sizeDelta);
        Host.Frame();
        // Typing reveals the text gradually, rendering the untyped rest inside a fully transparent
        // colour tag.
        Assert.Contains("<color=#00000000>", picture_text.text);

        // A click completes the typing, the next one hides the part for the next.
        Click();
        Assert.Equal(cellar1, picture_text.text);
        Click();
        Assert.True(Next(picture));
        picture.SendMessage("onHidePrev");
        // After onHidePrev and 3 s, the second part has typed out fully, with an empty transparent
        // tag left at its end. The reward is still unpaid at this point.
        Host.Run(3f);
        Assert.Equal(cellar2 + "<color=#00000000></color>", picture_text.text);
        Assert.Equal(0, Storage.Instance.get("cellar_seen"));

        // The click on the last part pays the reward, hides the picture and ends the action.
        Click();
        Assert.Equal(1, Storage.Instance.get("cellar_seen"));
        Assert.False(Shows(picture));
        Assert.False(ActionsManager.Instance.haveCurAction());
    }

    [Fact]
    public void PictureChoiceListsPassingChoicesGreysDisabledAndRunsThePick()
    {
        Location();
        var root = Ui("select");
        root.AddComponent<Animator>();
        var select = root.AddComponent<MonologPictureSelectManager>();
        select.image = Text<Image>(root, "image");
        var list = Ui("list", root.transform);
        select.choice_example = Line("choice", list.transform);
        select.textMeshAngel = Text<TextMeshProUGUI>(root, "angel");
        select.textMeshDemon = Text<TextMeshProUGUI>(root, "demon");

        int opened = 0;
        var open = new ChoiceActionEl { text = "Открыть дверь", event_ = new UnityEvent() };
        open.event_.AddListener(() => opened++);
        // mom_home is never set, so this choice is not listed. The crowbar counter is also unset,
        // so the kick choice is listed but disabled.
        var call = new ChoiceActionEl { text = "Позвать маму", conditions = new[] { new Condition("counters", "mom_home", 1) } };
        var kick = new ChoiceActionEl { text = "Выбить дверь", disabled_conditions = new[] { new Condition("counters", "crowbar", 1) } };
        var fork = new GameObject("fork").AddComponent<ChoiceAction>();
        fork.choices = new[] { call, kick, open };
        fork.angel_text = "Постучи.";
        fork.demon_text = "Ломай!";
        Host.Frame();

        fork.self_execute();
        Assert.True(Shows(select));
        Assert.Equal("Постучи.", select.textMeshAngel.text);
        // No picture is given, so the image stays disabled.
        Assert.False(select.image.enabled);
        var shown = list.GetComponentsInChildren<TextMeshProUGUI>();
        // Numbering counts only the listed choices. A disabled choice gets the "(у меня нет нужных
        // вещей)" suffix; an enabled one gets a trailing space.
        Assert.Equal(new[] { "1. Выбить дверь (у меня нет нужных вещей)", "2. Открыть дверь " }, shown.Select(t => t.text));
        // The disabled entry's red channel is 52, against 202 for the enabled one.
        Assert.Equal(new[] { 52, 202 }, shown.Select(t => (int)((Color32)t.color).r));
        Assert.False(shown[0].GetComponent<Button>().enabled);

        shown[1].GetComponent<Button>().onClick.Invoke();
        // After one frame, the picked choice's event has run, the listed rows are gone, the panel
        // is hidden and no action remains.
        Host.Frame();
        Assert.Equal(1, opened);
        Assert.Empty(list.GetComponentsInChildren<TextMeshProUGUI>());
        Assert.False(Shows(select));
        Assert.False(ActionsManager.Instance.haveCurAction());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RemarkTypesForItsSpeakerClickCompletesThenCloses(bool good)
    {
        Location();
        var root = Ui("remark");
        root.AddComponent<Animator>();
        var remark = root.AddComponent<AfterSolutionAprove>();
        remark.angel = Ui("angel", root.transform);
        remark.angelTextMesh = remark.angel.AddComponent<TextMeshProUGUI>();
        remark.demon = Ui("demon", root.transform);
        remark.demonTextMesh = remark.demon.AddComponent<TextMeshProUGUI>();
        var action = new GameObject("after").AddComponent<AfterSolutionAction>();
        action.good = good;
        action.text = "Ну и зачем ты это сделал?";
        Host.Frame();

        action.self_execute();
        // good picks the angel speaker; the other speaker's object stays inactive.
        Assert.Equal(good, remark.angel.activeSelf);
        Assert.Equal(!good, remark.demon.activeSelf);
        var text = good ? remark.angelTextMesh : remark.demonTextMesh;
        // At 0.6 s the typing is still under way.
        Host.Run(.6f);
        Assert.Contains("<color=#00000000>", text.text);
        Click();
        Assert.Equal(action.text, text.text);
        Assert.True(Shows(remark));
        Click();
        Assert.False(Shows(remark));
        // Hiding does not end the action at once; it ends within the next 0.6 s.
        Assert.True(ActionsManager.Instance.haveCurAction());
        Host.Run(.6f);
        Assert.False(ActionsManager.Instance.haveCurAction());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ConfirmYesRunsTheEventNoFinishesTheAction(bool yes)
    {
        Location();
        var confirmer = TestScene.Confirmer();
        // The action sets only a decline label. The confirm button keeps its preset "Да", while
        // the decline text is replaced.
        confirmer.confirm_text_obj.text = "Да";
        confirmer.decline_text_obj.text = "Нет";
        // The buttons are wired to the confirmer's confirm and decline by hand.
        confirmer.confirm_text_obj.gameObject.AddComponent<Button>().onClick.AddListener(confirmer.confirm);
        confirmer.decline_text_obj.gameObject.AddComponent<Button>().onClick.AddListener(confirmer.decline);
        int jumped = 0;
        var action = new GameObject("window").AddComponent<ConfirmAction>();
        action.text = "Прыгнуть в окно?";
        action.decline_text = "Остаться";
        action.event_ = new UnityEvent();
        action.event_.AddListener(() => jumped++);
        Host.Frame();

        action.self_execute();
        Assert.Equal("Прыгнуть в окно?", confirmer.message_text_obj.text);
        Assert.Equal("Да", confirmer.confirm_text_obj.text);
        Assert.Equal("Остаться", confirmer.decline_text_obj.text);
        Assert.True(Shows(confirmer));
        (yes ? confirmer.confirm_text_obj : confirmer.decline_text_obj).GetComponent<Button>().onClick.Invoke();
        Assert.False(Shows(confirmer));
        Assert.Equal(yes ? 1 : 0, jumped);
        Assert.Equal(yes, ActionsManager.Instance.haveCurAction());
    }

    // Speech parts hold under 60 visible characters (colour tags not counted), picture parts under 125;
    // a sentence longer than that stays whole and no part is empty.
    [Theory]
    [InlineData(false, door1 + " " + door2, door1, door2)]
    [InlineData(false, "<#ff0000>Красная кнопка</color> на стене. Нажать или не нажать?", "<#ff0000>Красная кнопка</color> на стене. Нажать или не нажать?")]
    [InlineData(false, "Эта дверь выглядит так, будто её пытались открыть изнутри очень много раз подряд. Жуть.", "Эта дверь выглядит так, будто её пытались открыть изнутри очень много раз подряд.", "Жуть.")]
    [InlineData(true, cellar1 + " " + cellar2, cellar1, cellar2)]
    [InlineData(true, long_line + " Жуть.", long_line, "Жуть.")]
    public void MonologSplitsIntoParts(bool picture, string text, params string[] parts)
    {
        Location();
        var pm = picture ? Picture() : null;
        Host.Frame();
        var said = new List<string>();
        if (picture)
        {
            // Each loop pass: the first skip_next completes the typing, and the text is recorded.
            // The second skip_next either requests the next part or, on the last part, finishes
            // and runs the callback that sets done. onHidePrev is sent only while more parts
            // remain.
            bool done = false;
            pm.startMonolog(Json("split", text, "cellar"), false, () => done = true);
            while (!done)
            {
                pm.skip_next();
                said.Add(picture_text.text);
                pm.skip_next();
                if (!done) pm.SendMessage("onHidePrev");
            }
        }
        else
        {
            // The bubble shows a whole part at once, with no typing, so its text can be recorded
            // immediately.
            hero.monologManager.startMonolog(Json("split", text));
            said.Add(bubble_text.text);
            // skip_next on a non-final part requests the next one, and onHidePrev swaps it in. On
            // the last part it hides the bubble, which ends the loop.
            for (hero.monologManager.skip_next(); Shows(hero.monologManager); hero.monologManager.skip_next())
            {
                hero.monologManager.SendMessage("onHidePrev");
                said.Add(bubble_text.text);
            }
        }
        Assert.Equal(parts, said);
    }

    /// <summary>
    /// One sentence of 140 characters, over the 125 picture limit. It stays whole as its own part.
    /// cellar1 is 104 characters; with a space and the 34-character cellar2 it would make 139, so
    /// that text splits after cellar1.
    /// </summary>
    const string long_line = "Под потолком висела единственная лампочка на длинном проводе и раскачивалась из стороны в сторону хотя никакого сквозняка в подвале не было.";
}
