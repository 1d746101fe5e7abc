using System;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Scene parts and input the test files share (most use them through `using static TestScene;`).
internal static class TestScene
{
	public static GameObject Child(string name, GameObject parent)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		return go;
	}

	public static T Add<T>(string name = null, GameObject parent = null) where T : Component => Child(name ?? typeof(T).Name, parent).AddComponent<T>();

	// A UI object: a RectTransform under its parent, active or not.
	public static GameObject Ui(string name, Transform parent = null, bool active = true)
	{
		var go = Add<RectTransform>(name, parent?.gameObject).gameObject;
		go.SetActive(active);
		return go;
	}

	// Inspector fields Awake reads are set while the object is still inactive, as a scene file holds them.
	public static T Inactive<T>(Vector3 pos, Action<T> set) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		go.transform.position = pos;
		var c = go.AddComponent<T>();
		set(c);
		go.SetActive(true);
		return c;
	}

	public static UnityEvent Ev(UnityAction a) { var e = new UnityEvent(); e.AddListener(a); return e; }

	// A mouse button held for one frame and released the next.
	public static void Click(int button = 0)
	{
		Host.SetMouseButton(button, true);
		Host.Frame();
		Host.SetMouseButton(button, false);
		Host.Frame();
	}

	public static PointerEventData Pointer(PointerEventData.InputButton button = PointerEventData.InputButton.Left) =>
		new PointerEventData(EventSystem.current) { button = button };

	// A monolog file of one text (a picture monolog's also names its background).
	public static TextAsset Json(string name, string text, string background = "") =>
		new TextAsset("{\"background_image\":\"" + background + "\",\"dialog\":[{\"text\":\"" + text + "\"}]}") { name = name };

	// BONES unlocks at 3 "bones" counters and reports its progress at 2.
	public const string bones = "{\"achievments\":[{\"id\":\"BONES\",\"condition\":[{\"storage\":\"counters\",\"key\":\"bones\",\"value\":3}]," +
		"\"watchValue\":{\"storage\":\"counters\",\"key\":\"bones\",\"value\":3},\"notifications\":[2]}]}";

	public static void Achievments(string json) => Add<AchievmentsConf>().asset = new TextAsset(json);

	public static CustomCursor Cursor()
	{
		var c = Add<CustomCursor>();
		c.cursor = Add<Image>("cursor");
		c.wire_cursor = Add<Image>("wire");
		c.anim_foot = new GameObject("foot");
		c.inventory_obj = new GameObject("inv");
		c.anim_next_location = new GameObject("next");
		c.commonTexture = Sprite.Blank("common");
		c.lupa_active = Sprite.Blank("lupa_on");
		c.lupa_inactive = Sprite.Blank("lupa_off");
		c.handTexture = Sprite.Blank("hand");
		c.lkmTexture = Sprite.Blank("lkm");
		c.wireBlueTexture = Sprite.Blank("wire_blue");
		return c;
	}

	// Cursor (GameMaster if asked) and ActionsManager with its three materials, as every location holds them.
	public static ActionsManager Actions(bool master = false)
	{
		Cursor();
		if (master) Add<GameMaster>();
		var am = Add<ActionsManager>();
		am.common_mat = new Material((Shader)null) { name = "common" };
		am.highlight_mat = new Material((Shader)null) { name = "highlight" };
		am.borders_highlight_mat = new Material((Shader)null) { name = "borders" };
		return am;
	}

	public static Confirmer Confirmer()
	{
		var c = Add<Confirmer>();
		c.anim = c.gameObject.AddComponent<Animator>();
		c.message_text_obj = Add<TextMeshProUGUI>("msg");
		c.confirm_text_obj = Add<TextMeshProUGUI>("yes");
		c.decline_text_obj = Add<TextMeshProUGUI>("no");
		return c;
	}

	public static InventoryManager Inventory(int id)
	{
		var inv = Add<InventoryManager>();
		var item = ScriptableObject.CreateInstance<ItemData>();
		item.id = id;
		inv.items = new[] { item };
		return inv;
	}

	// An object in the location: a sprite with a collider and an ActiveObject whose condition passes.
	public static ActiveObject Thing(string name)
	{
		var go = new GameObject(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		var obj = go.AddComponent<ActiveObject>();
		obj.condition = new Condition(null, null, 0);
		return obj;
	}

	// The hero's idle, walk and lip-sync animations.
	public static SkeletonData HeroData() => new SkeletonData().Add("idle", 2).Add("walk10", 0.8f).Add("earth_off", 0.1f)
		.Add("lipsing_1", 0.1f).Add("lipsing_2", 0.1f).Add("lipsing_3", 0.1f).Add("lipsing_4", 0.1f);

	// AnimationsManager over one skeleton child "common" that plays data.
	public static AnimationsManager Body(GameObject hero, SkeletonData data)
	{
		var anims = hero.AddComponent<AnimationsManager>();
		anims.force_idle_anim = "";
		anims.events_ = new CustomEvent[0];
		var body = Add<MeshRenderer>("common", hero).gameObject.AddComponent<SkeletonAnimation>();
		body.skeletonData = data;
		anims.anim_list = new[] { new MainCharAnim("common", "idle", body) };
		return anims;
	}

	// The hero as a location holds him: movement (speed 4, no forced walk) and his body.
	public static MainCharacter Hero(SkeletonData data = null)
	{
		var hero = Add<MainCharacter>("hero");
		var move = hero.characterMovement = hero.gameObject.AddComponent<CharacterMovement>();
		move.speed = 4;
		move.force_walk_anim_ = "";
		Body(hero.gameObject, data ?? HeroData());
		return hero;
	}

	// The speech bubble: animator, its TextMeshPro child "text" and the MonologManager.
	public static MonologManager Bubble(GameObject parent = null)
	{
		var bubble = Add<Animator>("bubble", parent).gameObject;
		var text = Ui("text", bubble.transform);
		text.AddComponent<TextMeshPro>();
		var monolog = bubble.AddComponent<MonologManager>();
		monolog.textMesh = text;
		return monolog;
	}

	// A dialog line template: an inactive container whose "TextMeshPro" child carries the text and the button.
	public static GameObject Line(string name, Transform parent, float font = 36)
	{
		var line = Ui(name, parent, false);
		var text = Ui("TextMeshPro", line.transform);
		text.AddComponent<TextMeshProUGUI>().fontSize = font;
		text.AddComponent<Button>();
		return line;
	}

	// The dialog window: content, a scroll list (content_rect_transform) holding the line templates,
	// the hidden close button, the hero's portrait and the companion's in the right part.
	public static DialogManager2 Dialog(float font = 36)
	{
		var root = Ui("dialog");
		root.AddComponent<Animator>();
		var manager = root.AddComponent<DialogManager2>();
		manager.content = Ui("content", root.transform);
		manager.scrollRect = Ui("scroll", manager.content.transform).AddComponent<ScrollRect>();
		var list = Ui("list", manager.scrollRect.transform).transform;
		manager.content_rect_transform = list.GetComponent<RectTransform>();
		manager.text_example = Line("text_example", list, font);
		manager.choice_example = Line("choice_example", list, font);
		manager.close_button = Ui("close", manager.content.transform, false);
		manager.right_part = Ui("right", manager.content.transform);
		manager.char_sprite_object = Ui("hero_portrait", manager.content.transform);
		manager.char_sprite_object.AddComponent<Image>();
		manager.companion_sprite_object = Ui("companion_portrait", manager.right_part.transform);
		manager.companion_sprite_object.AddComponent<Image>();
		return manager;
	}
}
