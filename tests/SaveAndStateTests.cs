using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;
using static TestScene;

public class SaveAndStateTests : EngineFixture
{
	static ConfirmAction Confirm(string text) { var a = TestScene.Add<ConfirmAction>(text); a.text = text; return a; }

	static ConditionActionPart Part(CommonAction a, params Condition[] c) => new ConditionActionPart { action = a, conditions = c.Length == 0 ? null : c };

	static Condition Cond(string key, float value, string cmp = "gte") => new Condition("counters", key, value, cmp);

	static Animator Disclaimer()
	{
		var go = new GameObject("disclaimer");
		var anim = go.AddComponent<Animator>();
		anim.SetBool("show", true);
		go.AddComponent<DisclaimerManager>();
		return anim;
	}

	// Job 1: an early click is ignored, a later one hides; the hide animation's event loads scene 1.
	[Fact]
	public void DisclaimerHidesOnClickAfterHalfSecondAndLoadsScene1()
	{
		bool built = false;
		Host.RegisterScene(1, "menu", () => built = true);
		var anim = Disclaimer();
		Host.Run(0.2f);
		Click();
		Assert.True(anim.GetBool("show"));
		Host.Run(0.4f);
		Click();
		Assert.False(anim.GetBool("show"));
		anim.SendMessage("on_hide");
		Host.Frame();
		Assert.True(built);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	// Job 1: untouched, the notice hides itself at 10.5 s.
	[Fact]
	public void DisclaimerHidesItselfAfterTenAndAHalfSeconds()
	{
		var anim = Disclaimer();
		Host.Run(10.4f);
		Assert.True(anim.GetBool("show"));
		Host.Run(0.2f);
		Assert.False(anim.GetBool("show"));
	}

	// Job 2: save in a location, drop later progress, load in a new session, delete, start new.
	[Fact]
	public void SaveLooseProgressLoadDeleteAndNewGame()
	{
		Host.RegisterScene(2, "street", () => { });
		SceneManager.LoadScene(2);
		Host.Frame();
		TestScene.Inventory(7);
		var gm = TestScene.Add<GameMaster>();
		Host.Frame();
		new Reward("counters", "door", 2).Claim();
		new Reward("inventory", "7", 1).Claim();
		gm.set_pos(new Vector2(3, -1), 2);
		Storage.Instance.Save();
		Assert.True(File.Exists(Path.Combine(save_dir, "save.file")));
		new Reward("counters", "door", 5).Claim();
		Storage.Instance.loose_progress();
		Assert.Equal(2, Storage.Instance.get("door"));

		Host.Reset();
		Application.persistentDataPath = save_dir;
		var inv = TestScene.Inventory(7);
		gm = TestScene.Add<GameMaster>();
		Host.Frame();
		Assert.Equal(2, Storage.Instance.get("door"));
		Assert.Equal(2, Storage.Instance.data.cur_location);
		Assert.Equal(new Vector2(3, -1), gm.pos);
		Assert.True(inv.test(7, 1, "eq"));
		new Reward("counters", "door", 1).Claim();
		Storage.Instance.loose_progress();
		Assert.Equal(2, Storage.Instance.get("door"));

		Storage.Instance.delete();
		Assert.False(Storage.Instance.have_save());
		Storage.Instance.start_new();
		Assert.Equal(0, Storage.Instance.get("door"));
	}

	// Storage: operand null is "eq" there, other stores are ignored or pass, a broken file loads fresh, delete without file logs.
	[Fact]
	public void StorageNamesOperandsBrokenFileAndMissingDelete()
	{
		var s = Storage.Instance;
		s.assign("counters", "k", 1);
		s.assign("counters", "k", 1);
		s.assign("items", "k", 5);
		Assert.Equal(2, s.get("counters", "k"));
		Assert.Equal(0, s.get("items", "k"));
		Assert.False(s.test("counters", "k", 1, null));
		Assert.True(s.test("items", "k", 9, "eq"));
		Assert.True(s.isSet("k"));
		Assert.False(s.isSet("other"));

		s.delete();
		Assert.Contains(Debug.logs, l => l.StartsWith("Couldn't save file not found"));
		File.WriteAllText(Path.Combine(save_dir, "save.file"), "not a save");
		s.Load();
		Assert.Equal(0, s.get("k"));
		s.assign("counters", "k", 3);
		s.loose_progress();
		Assert.Equal(0, s.get("k"));
	}

	// Job 16: the hero's trigger runs the first passing part of a ConditionAction, and only once.
	[Fact]
	public void TriggerRunsFirstPassingConditionPartOnce()
	{
		TestScene.Actions(true);
		var conf = TestScene.Confirmer();
		var cond = TestScene.Add<ConditionAction>();
		cond.actions = new[] { Part(Confirm("open"), Cond("key", 1)), Part(Confirm("locked")) };
		var trig = TestScene.Add<TriggerEnterAction>();
		trig.ID = "hall_trigger";
		trig.action = cond;
		trig.conditions = new[] { Cond("lights", 1) };
		var hero = TestScene.Add<BoxCollider2D>("hero");
		Host.Frame();
		trig.SendMessage("OnTriggerEnter2D", hero);
		Assert.False(conf.anim.GetBool("show"));
		Storage.Instance.assign("counters", "lights", 1);
		Storage.Instance.assign("counters", "key", 1);
		trig.SendMessage("OnTriggerEnter2D", hero);
		Assert.True(conf.anim.GetBool("show"));
		Assert.Equal("open", conf.message_text_obj.text);
		conf.decline();
		Assert.False(ActionsManager.Instance.haveCurAction());
		trig.SendMessage("OnTriggerEnter2D", hero);
		Assert.False(conf.anim.GetBool("show"));
		Assert.Equal(1, Storage.Instance.get("hall_trigger"));
	}

	// ConditionAction: first passing part wins; none passing falls back to the first; walking follows the part.
	[Theory]
	[InlineData(2, true)]
	[InlineData(1, false)]
	[InlineData(0, true)]
	public void ConditionActionPicksFirstPassingPartOrFirst(float key, bool first)
	{
		var a = TestScene.Add<CommonAction>();
		var b = TestScene.Add<CommonAction>();
		a.need_walk_close_ = true;
		var cond = TestScene.Add<ConditionAction>();
		cond.actions = new[] { Part(a, Cond("key", 2)), Part(b, Cond("key", 1, "eq")) };
		Storage.Instance.assign("counters", "key", key);
		Assert.Same(first ? a : b, cond.cur_action());
		Assert.Equal(first, cond.isWalkCloseNeed());
	}

	static RecordedAction Recorded(string id, UnityAction a)
	{
		var r = TestScene.Add<RecordedAction>(id);
		r.ID = id;
		r.event_ = TestScene.Ev(a);
		return r;
	}

	// Job 16: a recorded action saves its id; after a scene load the same id replays its event.
	[Fact]
	public void RecordedActionReplaysAfterSceneLoad()
	{
		int opened = 0;
		Host.RegisterScene(3, "yard", () => Recorded("gate", () => opened++));
		var rec = Recorded("gate", () => opened++);
		Host.Frame();
		Assert.Equal(0, opened);
		rec.execute();
		Assert.Equal(1, opened);
		SceneManager.LoadScene(3);
		Host.Frame();
		Host.Frame();
		Assert.Equal(2, opened);
		Assert.Equal(1, Storage.Instance.get("gate"));
	}

	// UUID rules: DoorBone fires once, reversible actions toggle, OnLoadRecordedAction saves and unsaves once.
	[Fact]
	public void OneTimeIdsSaveOnceAndReverse()
	{
		int door = 0, on = 0, off = 0;
		var bone = TestScene.Add<DoorBone>();
		bone.ID = "bone";
		bone.event_ = TestScene.Ev(() => door++);
		bone.SendMessage("anim_finish");
		bone.SendMessage("anim_finish");
		Assert.Equal(1, door);

		var sw = TestScene.Add<ReverseableRecorededAction>();
		sw.ID = "lamp";
		sw.event_ = TestScene.Ev(() => on++);
		sw.reverse_event_ = TestScene.Ev(() => off++);
		sw.change();
		sw.change();
		sw.change();
		Assert.Equal((2, 1), (on, off));
		Assert.Equal(1, Storage.Instance.get("lamp"));

		var box = TestScene.Add<OnLoadRecordedAction>();
		box.ID = "box";
		box.execute();
		box.execute();
		Assert.Equal(1, Storage.Instance.get("box"));
		box.reverse_execute();
		box.reverse_execute();
		Assert.Equal(0, Storage.Instance.get("box"));
	}

	// Condition on counters: each comparator; empty or null means "gte"; an unknown one passes.
	[Theory]
	[InlineData(1, 1, "eq", true)]
	[InlineData(2, 1, "eq", false)]
	[InlineData(1, 1, "gte", true)]
	[InlineData(0, 1, "gte", false)]
	[InlineData(0, 1, "lt", true)]
	[InlineData(1, 1, "lt", false)]
	[InlineData(2, 1, null, true)]
	[InlineData(2, 1, "", true)]
	[InlineData(0, 1, "ne", true)]
	public void CounterConditionComparators(float stored, float value, string cmp, bool expected)
	{
		Storage.Instance.assign("counters", "c", stored);
		Assert.Equal(expected, new Condition("counters", "c", value, cmp).Test());
	}

	// Condition on inventory: item counts by comparator, value rounded half to even.
	[Theory]
	[InlineData(2, 2, "eq", true)]
	[InlineData(1, 2, "gte", false)]
	[InlineData(1, 2, "lt", true)]
	[InlineData(2, 2.5f, "eq", true)]
	public void InventoryConditionCountsItems(int held, float value, string cmp, bool expected)
	{
		var inv = TestScene.Inventory(7);
		for (int i = 0; i < held; i++) inv.addById(7, false);
		Assert.Equal(expected, new Condition("inventory", "7", value, cmp).Test());
	}

	// Condition: other stores pass, a non-numeric inventory key throws, current values from counters and stats.
	[Fact]
	public void ConditionStoresAndCurrentValues()
	{
		TestScene.Inventory(7);
		Assert.True(new Condition("flags", "x", 5).Test());
		Assert.Throws<FormatException>(() => new Condition("inventory", "key", 1).Test());
		Storage.Instance.assign("counters", "c", 4);
		Assert.Equal(4, new Condition("counters", "c", 0).get_current_value());
		Assert.Equal(0, new Condition("flags", "c", 0).get_current_value());
		StatsController.Instance.increment("gems", 3);
		Host.Frame();
		Assert.Equal(3, new Condition("stats", "gems", 0).get_current_value());
	}

	// Condition arrays: null passes even negated; empty passes unless negated; all must pass; not_and negates.
	[Theory]
	[InlineData(null, "", true)]
	[InlineData(null, "not_and", true)]
	[InlineData("", "", true)]
	[InlineData("", "not_and", false)]
	[InlineData("pf", "", false)]
	[InlineData("pf", "not_and", true)]
	[InlineData("pp", "", true)]
	public void ConditionArrays(string parts, string cmp, bool expected)
	{
		Storage.Instance.assign("counters", "c", 1);
		var conds = parts == null ? null : Array.ConvertAll(parts.ToCharArray(), p => Cond("c", p == 'p' ? 1 : 2));
		Assert.Equal(expected, Condition.Test(conds, cmp));
	}

	// Reward: its event fires first; inventory sign adds, removes or does nothing.
	[Theory]
	[InlineData(1, 2)]
	[InlineData(-1, 0)]
	[InlineData(0, 1)]
	public void InventoryRewardBySign(float value, int expected)
	{
		var inv = TestScene.Inventory(7);
		inv.addById(7, false);
		int fired = 0;
		new Reward("inventory", "7", value) { m_MyEvent = TestScene.Ev(() => fired++) }.Claim();
		Assert.Equal(1, fired);
		Assert.True(inv.test(7, expected, "eq"));
	}

	// Reward: counters add, "event" and "scene_event" fire by key, other stores only fire the event, null arrays are skipped.
	[Fact]
	public void RewardKindsReachTheirStores()
	{
		int ev = 0, scene = 0, own = 0;
		TestScene.Add<SceneEvents>().events = new[] { new SceneEvent { event_name = "bell", event_ = TestScene.Ev(() => scene++) } };
		EventManager.StartListening("gong", () => ev++);
		Reward.Claim(new[] {
			new Reward("counters", "c", 2), new Reward("counters", "c", 3),
			new Reward("event", "gong", 0), new Reward("scene_event", "bell", 0),
			new Reward("flags", "c", 9) { m_MyEvent = TestScene.Ev(() => own++) } });
		Reward.Claim(null);
		Assert.Equal(5, Storage.Instance.get("c"));
		Assert.Equal((1, 1, 1), (ev, scene, own));
	}
}
