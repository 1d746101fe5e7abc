using System.Linq;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Job 32: each scene helper does what its comments say when its host events arrive.
public class SceneHelpersTests : EngineFixture
{
	class Probe : CommonAction { public int runs; public override void execute() => runs++; }

	// Appear fades in and out at speed per second; DisolveEffect lowers _DisolveAmount from 0.85 to -0.1.
	[Fact]
	public void AppearAndDisolveFadeAtTheirSpeed()
	{
		var ghost = Add<SpriteRenderer>("ghost");
		var appear = ghost.gameObject.AddComponent<Appear>();
		appear.speed = 2;
		ghost.gameObject.SetActive(false);
		var web = Add<SpriteRenderer>("web");
		var disolve = web.gameObject.AddComponent<DisolveEffect>();
		Host.Frame();
		appear.show();
		disolve.Disapear();
		Host.Run(0.25f);
		Assert.True(ghost.gameObject.activeSelf);
		Assert.InRange(ghost.color.a, 0.4f, 0.6f);
		Assert.InRange(web.material.GetFloat("_DisolveAmount"), 0.55f, 0.65f);
		Host.Run(1f);
		Assert.Equal((1f, -0.1f), (ghost.color.a, web.material.GetFloat("_DisolveAmount")));
		appear.hide();
		Host.Run(0.6f);
		Assert.Equal(0f, ghost.color.a);
	}

	// PictureChanger starts on the second sprite at alpha 0.35, fades out after its wait, swaps the sprite, fades back in.
	[Fact]
	public void PictureChangerCyclesSpritesThroughAFade()
	{
		var pc = Add<PictureChanger>();
		pc.image = Add<RectTransform>("picture").gameObject.AddComponent<Image>();
		pc.sprites = new[] { 100, 200, 300 }.Select(w => Sprite.Create(new Texture2D(w, 10), new Rect(0, 0, w, 10), Vector2.zero)).ToArray();
		(pc.wait_time_min, pc.wait_time_max, pc.fade_time) = (1, 1, 0.5f);
		Host.Frame();
		Assert.Same(pc.sprites[1], pc.image.sprite);
		Assert.Equal((0.35f, new Vector2(200, 1024)), (pc.image.color.a, pc.image.rectTransform.sizeDelta));
		Host.Run(1.3f);
		Assert.InRange(pc.image.color.a, 0.05f, 0.3f);
		Assert.Same(pc.sprites[1], pc.image.sprite);
		Host.Run(0.3f);
		Assert.Same(pc.sprites[2], pc.image.sprite);
		Host.Run(0.6f);
		Assert.Equal(0.35f, pc.image.color.a, 4);
	}

	// move_texture scrolls its own material by time only while visible, and applies its sorting order.
	[Fact]
	public void MoveTextureScrollsWhileVisible()
	{
		var rend = Add<SpriteRenderer>();
		var mt = rend.gameObject.AddComponent<move_texture>();
		(mt.scrollSpeed_X, mt.scrollSpeed_Y, mt.startOffset_X, mt.sortingOrder) = (0.5f, 0.25f, 1, 7);
		Host.Frame();
		Assert.Equal(Vector2.zero, rend.material.GetTextureOffset("_BaseMap"));
		mt.SendMessage("OnBecameVisible");
		Host.Frame();
		var t = Time.time;
		Assert.Equal((7, new Vector2(t * 0.5f + 1, t * 0.25f)), (rend.sortingOrder, rend.material.GetTextureOffset("_BaseMap")));
		mt.SendMessage("OnBecameInvisible");
		Host.Frame();
		Assert.Equal(new Vector2(t * 0.5f + 1, t * 0.25f), rend.material.GetTextureOffset("_BaseMap"));
	}

	// Web stretches on x against its starting distance: 1.25 times at the start, 2.5 times at double the distance; unbound, it stays.
	[Fact]
	public void WebStretchesAsItsBoundObjectMoves()
	{
		var fly = new GameObject("fly");
		fly.transform.position = new Vector3(2, 0, 0);
		var web = Inactive<Web>(Vector3.zero, w => w.bind_object = fly);
		Host.Frame();
		Assert.Equal(1.25f, web.transform.localScale.x, 4);
		fly.transform.position = new Vector3(0, 4, 0);
		Host.Frame();
		Assert.Equal(2.5f, web.transform.localScale.x, 4);
		web.bind_object = null;
		Host.Frame();
		Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
	}

	// The dog patrols, turning at each end, until start_barking stops it at bark_pos; bark raises its event.
	[Fact]
	public void DogPatrolsUntilItBarks()
	{
		var dog = Add<DogController>();
		var anim = dog.gameObject.AddComponent<Animator>();
		(dog.left_pos, dog.right_pos, dog.bark_pos, dog.speed) = (new Vector3(-2, 0, 0), new Vector3(2, 0, 0), new Vector3(5, 1, 0), 4);
		int barks = 0;
		dog.bark_event = TestScene.Ev(() => barks++);
		Host.Frame();
		dog.start_move();
		Host.Run(0.6f);
		Assert.Equal(-1f, dog.transform.localScale.x);
		Assert.InRange(dog.transform.position.x, -1.9f, -1f);
		dog.start_barking();
		dog.bark();
		Host.Run(1f);
		Assert.Equal((new Vector3(5, 1, 0), -1f, 1), (dog.transform.position, dog.transform.localScale.x, barks));
		Assert.True(anim.GetBool("barking"));
	}

	// bus pushes its speed to the Animator; DoorHandler enables its Animator after the first frame; ChangeSortingOrder wins at end of frame.
	[Fact]
	public void AnimatorAndSortingHelpersApplyTheirValues()
	{
		var bus = Add<bus>();
		bus.anim = bus.gameObject.AddComponent<Animator>();
		bus.speed = 2;
		var door = Add<Animator>("door");
		door.enabled = false;
		door.gameObject.AddComponent<DoorHandler>();
		var sorter = Add<ChangeSortingOrder>();
		var mesh = sorter.gameObject.AddComponent<MeshRenderer>();
		var sprite = sorter.gameObject.AddComponent<SpriteRenderer>();
		sorter.sorting_order = 12;
		Host.Frame();
		Assert.Equal(2f, bus.anim.GetFloat("speed"));
		Assert.True(door.enabled);
		sorter.execute();
		mesh.sortingOrder = 3;
		Host.Frame();
		Assert.Equal((12, 12), (mesh.sortingOrder, sprite.sortingOrder));
		bus.speed = 0.5f;
		Host.Frame();
		Assert.Equal(0.5f, bus.anim.GetFloat("speed"));
	}

	// spine_anim_ofset sets track 0's time to its offset; Silluet starts looping "blinking" on track 1 within the first second, and does nothing without a skeleton.
	[Fact]
	public void SpineTracksStartAtTheirOffsets()
	{
		var skel = Add<SkeletonAnimation>();
		(skel.skeletonData, skel.AnimationName, skel.loop) = (new SkeletonData().Add("idle", 2).Add("blinking", 1), "idle", true);
		skel.gameObject.AddComponent<spine_anim_ofset>().offset = 0.4f;
		skel.gameObject.AddComponent<Silluet>();
		Add<Silluet>("no_skeleton");
		Host.Frame();
		Assert.DoesNotContain(Debug.logs, l => l.Contains("Exception"));
		Assert.Equal(0.4f + 1 / 60f, skel.AnimationState.GetCurrent(0).TrackTime, 4);
		var blink = skel.AnimationState.GetCurrent(1);
		Assert.Equal(("blinking", true), (blink.Animation.Name, blink.Loop));
		Assert.InRange(blink.TrackTime, 0f, 1.02f);
	}

	// MovingTarget fixes its world nodes at Awake and hands out node i+1, the origin past the end.
	[Fact]
	public void MovingTargetGivesTheNextWorldNode()
	{
		var t = Inactive<MovingTarget>(new Vector3(10, 0, 0), m => m.localNodes = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(0, 2, 0) });
		t.transform.position = Vector3.zero;
		Assert.Equal(new[] { new Vector3(11, 0, 0), new Vector3(10, 2, 0), Vector3.zero }, new[] { t.getPoint(0), t.getPoint(1), t.getPoint(2) });
	}

	// AnimEvents calls back from 90% of the named state: a one-shot once, a kept one each frame until removed; the animation event raises event_name.
	[Fact]
	public void AnimEventsFireNearTheEndOfTheirState()
	{
		var anim = Add<Animator>();
		var ev = anim.gameObject.AddComponent<AnimEvents>();
		ev.event_name = "door_opened";
		int once = 0, kept = 0, raised = 0;
		EventManager.StartListening("door_opened", () => raised++);
		ev.onAnimEnd("open", () => once++, true);
		ev.onAnimEnd("open", () => kept++);
		ev.onAnimEnd("close", () => once += 100, true);
		Host.Frame();
		anim.Play("open");
		Host.Run(0.85f);
		Assert.Equal((0, 0), (once, kept));
		Host.Run(0.1f);
		Assert.Equal(1, once);
		Assert.InRange(kept, 2, 6);
		ev.off("open");
		kept = 0;
		Host.Run(0.1f);
		Assert.Equal((1, 0), (once, kept));
		ev.SendMessage("onAnimationEnd");
		Assert.Equal(1, raised);
	}

	// ComplexAnimationEvents, SceneEvents, CallEvent, MenuButton and babka_dead run their inspector events by name, on call, on disable or on the animation event.
	[Fact]
	public void EventRelaysRunTheirInspectorEvents()
	{
		int n = 0;
		UnityEvent Ev(int v) => TestScene.Ev(() => n += v);
		var complex = Add<ComplexAnimationEvents>();
		complex.anim = complex.gameObject.AddComponent<Animator>();
		complex.actions = new[] { new EventAction { name = "open", event_ = Ev(1) } };
		var scene = Add<SceneEvents>();
		scene.events = new[] { new SceneEvent { event_name = "lights", event_ = Ev(10) }, new SceneEvent { event_name = "lights", event_ = Ev(1000) } };
		Add<CallEvent>().event_ = Ev(100);
		var menu = Add<MenuButton>();
		menu.event_ = Ev(10000);
		var babka = Add<babka_dead>();
		babka.event_ = Ev(100000);
		Host.Frame();
		complex.call_complex_event("open");
		complex.call_complex_event("nothing");
		complex.set_anim_trigger("go");
		SceneEvents.Instance.call_event("lights");
		SceneEvents.Instance.call_event("nothing");
		Object.FindObjectOfType<CallEvent>().call_event();
		Assert.Equal(111, n);
		Assert.True(complex.anim.GetBool("go"));
		menu.gameObject.SetActive(false);
		Assert.Equal(10111, n);
		babka.SendMessage("onDead");
		Assert.Equal(110111, n);
	}

	// WaitBeforeAction runs its action through ActionsManager after wait_time, unless stopped first.
	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 0)]
	public void WaitBeforeActionRunsUnlessStopped(bool stop, int runs)
	{
		TestScene.Actions(true);
		var w = Add<WaitBeforeAction>();
		var probe = w.gameObject.AddComponent<Probe>();
		(w.wait_time, w.action) = (1, probe);
		Host.Frame();
		w.start_wait();
		Host.Run(0.9f);
		Assert.Equal(0, probe.runs);
		if (stop) w.stop_waiter();
		Host.Run(0.2f);
		Assert.Equal(runs, probe.runs);
	}

	// AZ_button forwards drag and scroll to the list and outlines on hover; InventoryBack clears on hover and takes the pointer cursor.
	[Fact]
	public void PointerHelpersForwardAndHighlight()
	{
		var am = TestScene.Actions(true);
		var list = Add<ScrollRect>();
		var text = Add<TextMeshProUGUI>("a-z");
		text.color = Color.red;
		var az = text.gameObject.AddComponent<AZ_button>();
		(az.MainScroll, az.common, az.outline) = (list, new Material((Shader)null), new Material((Shader)null));
		var back = Add<InventoryBack>();
		back.image = Add<Image>("back");
		Host.Frame();
		az.OnBeginDrag(Pointer());
		az.OnDrag(new PointerEventData(null) { delta = new Vector2(0, 0.25f) });
		az.OnScroll(new PointerEventData(null) { scrollDelta = new Vector2(0, -0.5f) });
		Assert.Equal(0.25f, list.verticalNormalizedPosition, 4);
		az.OnHover();
		Assert.Equal((az.outline, Color.white), (text.fontSharedMaterial, text.color));
		az.OnHoverExit();
		Assert.Equal((az.common, Color.red), (text.fontSharedMaterial, text.color));

		var cursor = CustomCursor.Instance.cursor;
		var resting = cursor.sprite;
		Assert.Equal(0.5f, back.image.color.a);
		back.OnPointerEnter(Pointer());
		Assert.Equal(0f, back.image.color.a);
		back.OnPointerExit(Pointer());
		Assert.Equal(0.5f, back.image.color.a);
		back.enterButton();
		Assert.True(am.custom_action);
		Assert.Same(CustomCursor.Instance.commonTexture, cursor.sprite);
		back.exitButton();
		Assert.False(am.custom_action);
		Assert.Same(resting, cursor.sprite);
	}

	// AppVersion shows "v." and the version (DescManager and DialogImagesStorage run in HeroTests and DialogTests).
	[Fact]
	public void AppVersionShowsTheVersion()
	{
		var version = Add<AppVersion>();
		version.textMesh = Add<TextMeshProUGUI>();
		Host.Frame();
		Assert.Equal("v." + MainCharacter.version, version.textMesh.text);
	}
}
