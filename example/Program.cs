/*
 * Builds one playable location in code, drives it frame by frame with mouse and button input, and
 * prints what the game's objects did. Build wires the camera, storage, cursor, actions, the hero
 * with his Spine skeleton and speech bubble, the explorer menu, inventory, pause menu and a box
 * whose look and get verbs are separate objects. Main then runs three steps in order: look makes
 * the hero walk to the box and speak until the action ends, get plays take for item 1, and escape
 * then confirming exits to the menu. Play advances frames and feeds the bubble animator's events
 * by hand, and the exit code is 0 only when a save file exists at the end.
 */
using System;
using System.IO;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// The host's part: builds one location as its scene would hold it, plays it with a person's mouse
// and prints what the game's own objects did.
static class Program
{
    /// <summary>
    /// Build fills these, and Play, Choose and Main read them, so Build must run before any of
    /// them.
    /// </summary>
    static MainCharacter hero;
    static Animator bubble_anim;
    static TextMeshPro bubble_text;
    /// <summary>
    /// The bubble text at the end of the previous frame; it starts empty, so an empty bubble is
    /// never printed.
    /// </summary>
    static string last_line = "";

    /// <summary>
    /// Creates a new GameObject holding one component T; with a parent, the object is attached and
    /// keeps its local position rather than its world position.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    // The camera sits at the origin: 108 screen pixels a world unit, screen centre at (960, 540).
    static Vector3 ScreenAt(float x, float y) => new Vector3(960 + x * 108, 540 + y * 108, 0);

    static void Build()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        // Unity fills a scene object's serializable fields with empty instances.
        var storage = Make<Storage>("storage");
        storage.data = new DataS();
        storage.save_data = new DataS();
        Make<GameMaster>("game_master");

        var cursor = Make<CustomCursor>("cursor");
        cursor.cursor = Make<Image>("pointer", cursor.transform);
        cursor.wire_cursor = Make<Image>("wire", cursor.transform);
        cursor.anim_foot = new GameObject("foot");
        cursor.inventory_obj = new GameObject("hand");
        cursor.anim_next_location = new GameObject("arrow");

        var actions = Make<ActionsManager>("actions");
        actions.common_mat = new Material((Shader)null) { name = "common" };
        actions.highlight_mat = new Material((Shader)null) { name = "highlight" };
        actions.move_zone = Make<BoxCollider2D>("floor");
        actions.move_zone.transform.position = new Vector3(0, -2, 0);
        // The floor is 14 by 2 units centred at (0, -2), so it spans x from -7 to 7 and y from -3
        // to -1; the hero's start at (-4, -2) lies inside it.
        actions.move_zone.size = new Vector2(14, 2);

        // The hero: movement, Spine skeleton and his speech bubble.
        hero = Make<MainCharacter>("hero");
        hero.tag = "Player";
        hero.transform.position = new Vector3(-4, -2, 0);
        hero.characterMovement = hero.gameObject.AddComponent<CharacterMovement>();
        hero.characterMovement.speed = 4;
        hero.characterMovement.force_walk_anim_ = "";
        var anims = hero.gameObject.AddComponent<AnimationsManager>();
        anims.force_idle_anim = "";
        anims.events_ = new CustomEvent[0];
        var body = Make<SkeletonAnimation>("common", hero.transform);
        body.gameObject.AddComponent<MeshRenderer>();
        body.skeletonData = new SkeletonData().Add("idle", 2).Add("walk10", 0.8f).Add("earth_off", 0.1f)
            .Add("lipsing_1", 0.1f).Add("lipsing_2", 0.1f).Add("lipsing_3", 0.1f).Add("lipsing_4", 0.1f)
            .Add("take", 1, (0.6f, "anim_finished"));
        anims.anim_list = new[] { new MainCharAnim("common", "idle", body) };
        hero.actionsManager = actions;
        hero.monologManager = Make<MonologManager>("bubble", hero.transform);
        // As the hero's child, the bubble stays three units above him while he walks.
        hero.monologManager.transform.localPosition = new Vector3(0, 3, 0);
        bubble_anim = hero.monologManager.gameObject.AddComponent<Animator>();
        hero.monologManager.textMesh = new GameObject("text");
        hero.monologManager.textMesh.transform.SetParent(hero.monologManager.transform, false);
        bubble_text = hero.monologManager.textMesh.AddComponent<TextMeshPro>();

        // The explorer menu with its look, get and talk elements.
        hero.explorer = Make<Explorer>("explorer");
        hero.explorer.gameObject.AddComponent<Animator>();
        var kinds = new[] { explorer_action.look, explorer_action.get, explorer_action.talk };
        hero.explorer.elements = new ExplorerElement[3];
        for (int i = 0; i < 3; i++)
        {
            var el = Make<ExplorerElement>(kinds[i].ToString(), hero.explorer.transform);
            // The elements sit at local x -1, 0 and 1 in the order look, get, talk; Main passes
            // the same offsets to Choose as verb_x.
            el.transform.localPosition = new Vector3(i - 1, 1, 0);
            el.action_name = kinds[i];
            hero.explorer.elements[i] = el;
        }
        // Choose finds this line later by its name, desc, to print the hover description.
        Make<TextMeshProUGUI>("desc").gameObject.AddComponent<DescManager>();

        // The inventory bar with one slot and its item.
        var key = ScriptableObject.CreateInstance<ItemData>();
        key.id = 1;
        key.sprite = Sprite.Create(new Texture2D(256, 256), new Rect(0, 0, 256, 256), Vector2.zero);
        key.description = Resources.Load<TextAsset>("key_desc");
        var inventory = Make<InventoryManager>("inventory");
        inventory.items = new[] { key };
        var slot = Make<RectTransform>("slot", inventory.transform).gameObject;
        slot.AddComponent<Image>();
        inventory.slots = new[] { slot.AddComponent<InventoryItem>() };
        // The only slot stays hidden until an item fills it; Main reads its active state to tell
        // whether the key arrived.
        slot.SetActive(false);

        // The pause menu, and its "are you sure" box.
        var settings = Make<SettingsMenuManager>("settings");
        settings.controlable = true;
        settings.paused = new AudioMixerSnapshot();
        settings.unpaused = new AudioMixerSnapshot();
        settings.settingsObj = new GameObject("pause_menu");
        settings.pages = new[] { new SettingsPage { page = settings_pages.settings, gameObject = new GameObject("page") } };
        var confirmer = Make<Confirmer>("confirmer");
        confirmer.anim = confirmer.gameObject.AddComponent<Animator>();
        confirmer.confirm_text_obj = Make<TextMeshProUGUI>("yes");
        confirmer.decline_text_obj = Make<TextMeshProUGUI>("no");
        confirmer.message_text_obj = Make<TextMeshProUGUI>("message");

        // The box: look says a monolog, get takes the key.
        var box = Make<ActiveObject>("box");
        box.transform.position = new Vector3(3, -1, 0);
        box.gameObject.AddComponent<SpriteRenderer>();
        box.gameObject.AddComponent<BoxCollider2D>();
        box.desc = "An old box";
        box.condition = new Condition(null, null, 0);
        var look = Make<MonologAction>("box_look");
        look.monolog = Resources.Load<TextAsset>("box_look");
        look.cutscene_monolog = false;
        look.need_walk_close_ = true;
        look.pos = new Vector2(1.5f, -2);
        var get = Make<AnimationAction>("box_get");
        get.anim_name = "take";
        // The reward's id 1 matches key.id, the only item the inventory knows.
        get.rewards = new[] { new Reward("inventory", "1", 1) };
        box.actions = new Actions { look_obj = look.gameObject, get_obj = get.gameObject };
    }

    // Unity runs the frames and plays the bubble's animations, whose events reach the monolog.
    static void Play(float seconds)
    {
        // One step is one frame at 60 per second: 1/60 gives exactly one frame, and longer spans
        // give about seconds × 60, as float sums may add one more.
        for (float t = 0; t < seconds; t += 1f / 60)
        {
            Host.Frame();
            // The bubble asks for its next line with the show_next trigger; resetting it before
            // sending onHidePrev answers each request only once.
            if (bubble_anim.GetBool("show_next"))
            {
                bubble_anim.ResetTrigger("show_next");
                bubble_anim.SendMessage("onHidePrev");
            }
            // A changed text means a new line has started, so it is printed and onShowNext is sent
            // in place of the animation event.
            if (bubble_text.text != last_line)
            {
                last_line = bubble_text.text;
                if (last_line != "") Console.WriteLine($"hero says: \"{last_line}\"");
                bubble_anim.SendMessage("onShowNext");
            }
        }
    }

    /// <summary>
    /// A click is one pressed frame and one released frame; the target gets OnMouseDown before the
    /// pressed frame runs.
    /// </summary>
    static void Click(float x, float y, GameObject on = null)
    {
        Host.SetMousePosition(ScreenAt(x, y));
        Host.SetMouseButton(0, true);
        on?.SendMessage("OnMouseDown");
        Play(1f / 60);
        Host.SetMouseButton(0, false);
        Play(1f / 60);
    }

    // Hover the box, click it, and pick a verb of the menu that opens over it.
    static void Choose(GameObject box, explorer_action verb, float verb_x)
    {
        Host.SetMousePosition(ScreenAt(3, -1));
        box.SendMessage("OnMouseEnter");
        Console.WriteLine($"hover: the description line shows \"{GameObject.Find("desc").GetComponent<TextMeshProUGUI>().text}\"");
        Click(3, -1, box);
        Console.WriteLine($"click: the explorer menu is {(hero.explorer.isOpened() ? "open" : "closed")} at x = {hero.explorer.transform.position.x:0.0}");
        // The menu is entered before the box is left, as a pointer moving from the box up to the
        // verbs would do.
        hero.explorer.SendMessage("onEnter");
        box.SendMessage("OnMouseExit");
        // The verb row is at y = 0, one unit above the box at y = -1, which matches the elements'
        // local offsets of (i - 1, 1) when the menu opens at the box.
        Host.SetMousePosition(ScreenAt(3 + verb_x, 0));
        Play(1f / 60);
        // Indexes elements by the verb's value minus one, so it needs look, get and talk to be 1,
        // 2 and 3, in the order Build created them.
        Click(3 + verb_x, 0, hero.explorer.elements[(int)verb - 1].gameObject);
        Console.WriteLine($"chose {verb}: the hero is at x = {hero.transform.position.x:0.0}" + (hero.characterMovement.inProcess ? ", walking to the box" : ""));
    }

    static int Main(string[] args)
    {
        // The first argument, if given, is the save folder; otherwise a folder under the temp path
        // is used.
        string save_dir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "adventure-example");
        Directory.CreateDirectory(save_dir);
        // The save file is looked for in this folder at the end of Main.
        Application.persistentDataPath = save_dir;
        // Registers index 1 as main_menu, so that loading that index builds a scene of that name.
        Host.RegisterScene(1, "main_menu", () => new GameObject("main_menu"));
        Build();
        // A few frames let every object run Start before any input arrives.
        Play(0.1f);

        var box = GameObject.Find("box");
        Choose(box, explorer_action.look, -1);
        // Look needs the hero to walk close first, so frames run until his movement ends.
        while (hero.characterMovement.inProcess)
            Play(1f / 60);
        Console.WriteLine($"the hero stops at x = {hero.transform.position.x:0.0}");
        // Each click above the scene advances the monolog until ActionsManager reports no current
        // action.
        while (Singleton<ActionsManager>.Instance.haveCurAction())
            Click(0, 3);
        Console.WriteLine("the monolog is over");

        Choose(box, explorer_action.get, 0);
        // Gives the one-second take animation time to finish and its reward time to arrive.
        Play(1.5f);
        var slot = Singleton<InventoryManager>.Instance.slots[0];
        Console.WriteLine($"inventory: slot 0 {(slot.gameObject.activeSelf ? "holds item " + slot.data.id : "is empty")}");

        // Escape opens the pause menu; "exit to menu", then "yes".
        Host.SetButton(Buttons.exit, true);
        Play(1f / 60);
        Host.SetButton(Buttons.exit, false);
        Singleton<SettingsMenuManager>.Instance.try_exit_menu();
        Play(1f / 60);
        Singleton<Confirmer>.Instance.confirm();
        Play(0.1f);
        string save = Path.Combine(save_dir, "save.file");
        Console.WriteLine($"exit to menu: scene \"{UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}\", save file {(File.Exists(save) ? "written: " + save : "missing")}");
        // Returns 1 when no save file was written, so a caller can test the result.
        return File.Exists(save) ? 0 : 1;
    }
}
