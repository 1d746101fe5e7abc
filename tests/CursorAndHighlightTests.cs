/*
 * Exercises ObjectHighlighter and CustomCursor. Highlight materials are swapped onto ActiveObject
 * sprites while the highlight button is held or highlight is called. The cursor picks among its
 * looks by priority. Obj builds an active object with its own sprite, and Borders builds one whose
 * only sprite is a child listed in spr_list. The cursor tests show that each priority keeps its
 * own request and the highest one is shown. Clearing a request falls back to the next one still
 * held.
 */
using UnityEngine;
using Xunit;

public class CursorAndHighlightTests : EngineFixture
{
	static ActiveObject Obj(string name, bool sprite = true)
	{
		var o = TestScene.Add<ActiveObject>(name);
		// Without a SpriteRenderer the object is highlighted through a spawned highlighter object
		// instead of a material swap.
		if (sprite) o.gameObject.AddComponent<SpriteRenderer>();
		return o;
	}

	static ActiveObject Borders(string name)
	{
		var o = Obj(name, false);
		o.borders_only = true;
		// The border sprite is parented and added to spr_list; on release the highlighter disables
		// it along with resetting its material.
		var part = TestScene.Add<SpriteRenderer>(name + "_border");
		part.transform.SetParent(o.transform);
		o.spr_list.Add(part);
		return o;
	}

	// Job 5: holding HighlightObjects highlights every active object, borders-only ones by their parts; release clears all.
	[Fact]
	public void HoldingHighlightButtonHighlightsActiveObjectsUntilRelease()
	{
		var am = TestScene.Actions(true);
		TestScene.Add<ObjectHighlighter>();
		var lamp = Obj("lamp");
		var chair = Obj("chair");
		var frame = Borders("frame");
		Host.Frame();
		// Deactivated after the first frame, so highlighting skips it and it keeps the common
		// material.
		chair.gameObject.SetActive(false);
		Host.SetButton("HighlightObjects", true);
		// Highlighting follows the button on the next frame, not at the moment it is pressed.
		Host.Frame();
		Assert.Same(am.highlight_mat, lamp.spr.material);
		Assert.Same(am.common_mat, chair.spr.material);
		Assert.Same(am.borders_highlight_mat, frame.spr_list[0].material);
		Assert.True(frame.spr_list[0].enabled);
		Host.SetButton("HighlightObjects", false);
		Host.Frame();
		Assert.Same(am.common_mat, lamp.spr.material);
		Assert.Same(am.common_mat, frame.spr_list[0].material);
		Assert.False(frame.spr_list[0].enabled);
	}

	// Highlighting: nothing while an action runs; deactivate_highlight objects stay; spriteless objects toggle a spawned highlighter.
	[Fact]
	public void HighlightSkipsDuringActionAndUsesSpawnedHighlighter()
	{
		var am = TestScene.Actions(true);
		var hl = TestScene.Add<ObjectHighlighter>();
		hl.highlighter = new GameObject("glow");
		hl.highlighter_alternative = new GameObject("glow_alt");
		// Both highlighter objects start inactive; the clone spawned for the hole inherits that
		// state until highlight switches it on.
		hl.highlighter.SetActive(false);
		hl.highlighter_alternative.SetActive(false);
		var lamp = Obj("lamp");
		var fixedObj = Obj("fixed");
		fixedObj.deactivate_highlight = true;
		var hole = Obj("hole", false);
		hole.alternative_highlighter = hole.follow_parent = true;
		hole.transform.position = new Vector3(2, 1, 0);
		hole.gameObject.AddComponent<BoxCollider2D>();
		Host.Frame();
		var glow = hole.transform.GetChild(0).gameObject;
		// alternative_highlighter selects the alternative object and follow_parent puts the clone
		// under the hole at its position.
		Assert.Equal("glow_alt(Clone)", glow.name);
		Assert.Equal(new Vector3(2, 1, 0), glow.transform.position);

		var act = TestScene.Add<CommonAction>();
		// Highlight does nothing while an action runs; actionFinished below lifts that block.
		act.self_execute();
		hl.highlight();
		Assert.Same(am.common_mat, lamp.spr.material);
		Assert.False(glow.activeSelf);
		am.actionFinished();
		hl.highlight();
		Assert.Same(am.highlight_mat, lamp.spr.material);
		Assert.NotSame(am.highlight_mat, fixedObj.spr.material);
		Assert.True(glow.activeSelf);
		hl.hidelight();
		Assert.False(glow.activeSelf);
	}

	// Job 27: walk zone, hover and the confirmer each ask for a look; the highest shows, clearing restores the next.
	[Fact]
	public void CursorShowsHighestRequestAndRestoresNext()
	{
		var am = TestScene.Actions(true);
		var conf = TestScene.Confirmer();
		var cur = CustomCursor.Instance;
		var obj = Obj("door");
		Host.SetMousePosition(new Vector3(100, 200));
		Host.Frame();
		// The cursor follows the mouse in screen coordinates, with no conversion to world space.
		Assert.Equal(new Vector3(100, 200), cur.transform.position);
		Assert.Same(cur.lupa_inactive, cur.cursor.sprite);
		am.walk_zone(true);
		Assert.True(cur.anim_foot.activeSelf);
		Assert.False(cur.cursor.enabled);
		// Leaving the floor during an action clears the foot too.
		TestScene.Add<CommonAction>().self_execute();
		am.walk_zone(false);
		am.actionFinished();
		Assert.False(cur.anim_foot.activeSelf);
		am.walk_zone(true);
		am.actionEnter(obj);
		Assert.Same(cur.lupa_active, cur.cursor.sprite);
		Assert.True(cur.cursor.enabled);
		Assert.False(cur.anim_foot.activeSelf);
		// The confirmer's request outranks the hover look and shows the common sprite; confirming
		// withdraws it.
		conf.show_confirmer("leave?", null);
		Assert.Same(cur.commonTexture, cur.cursor.sprite);
		conf.confirm();
		Assert.Same(cur.lupa_active, cur.cursor.sprite);
		// The walk-zone request was never cleared, so leaving the object brings the foot back.
		am.actionExit(obj);
		Assert.True(cur.anim_foot.activeSelf);
		am.walk_zone(false);
		Assert.Same(cur.lupa_inactive, cur.cursor.sprite);
		Assert.True(cur.cursor.enabled);	}

	// CustomCursor: lower requests wait, a repeat overwrites, clearing a lower one changes nothing, clearing all keeps the sprite.
	[Fact]
	public void CursorPrioritiesWaitOverwriteAndEmpty()
	{
		var cur = TestScene.Cursor();
		Host.Frame();
		cur.setCursorHand(cursor_priorities.ui_buttons);
		cur.setCursorLupa(true, cursor_priorities.explorer);
		cur.setCursorFoot(cursor_priorities.walk_zone);
		// The hand at ui_buttons outranks the lupa at explorer and the foot at walk_zone.
		Assert.Same(cur.handTexture, cur.cursor.sprite);
		Assert.False(cur.anim_foot.activeSelf);
		// A second request at the same priority replaces the first, so the hand becomes the lkm
		// look.
		cur.setCursorLkm(cursor_priorities.ui_buttons);
		Assert.Same(cur.lkmTexture, cur.cursor.sprite);
		cur.clearCursor(cursor_priorities.walk_zone);
		Assert.Same(cur.lkmTexture, cur.cursor.sprite);
		cur.clearCursor(cursor_priorities.ui_buttons);
		Assert.Same(cur.lupa_active, cur.cursor.sprite);
		cur.clearCursor(cursor_priorities.explorer);
		Assert.Same(cur.commonTexture, cur.cursor.sprite);
		// The foot at explorer is cleared next; with no request left, the cursor image is enabled,
		// the foot is hidden and the common sprite shows.
		cur.setCursorFoot(cursor_priorities.explorer);
		cur.clearCursor(cursor_priorities.common);
		cur.clearCursor(cursor_priorities.explorer);
		Assert.True(cur.cursor.enabled);
		Assert.False(cur.anim_foot.activeSelf);
		Assert.Same(cur.commonTexture, cur.cursor.sprite);
	}

	// CustomCursor looks: wire by colour and tint, the arrow turned even below the top, hand_look, hidden, then the wire again.
	[Fact]
	public void CursorLooksForEachType()
	{
		var cur = TestScene.Cursor();
		Host.Frame();
		// With the second argument false the wire cursor keeps a white tint, and the plain cursor
		// is hidden while the wire shows.
		cur.setCursorWire(puzzle_color.blue, false);
		Assert.True(cur.wire_cursor.enabled);
		Assert.False(cur.cursor.enabled);
		Assert.Same(cur.wireBlueTexture, cur.wire_cursor.sprite);
		Assert.Equal(Color.white, cur.wire_cursor.color);
		// Down maps to a 90° arrow, and right to 180° below.
		cur.setCursorNextLocation(cursor_priorities.confirmer, direction_type.down);
		Assert.True(cur.anim_next_location.activeSelf);
		Assert.False(cur.wire_cursor.enabled);
		Assert.Equal(90f, cur.anim_next_location.transform.eulerAngles.z, 3);
		cur.setCursorNextLocation(cursor_priorities.common, direction_type.right);
		Assert.True(cur.anim_next_location.activeSelf);
		Assert.Equal(180f, cur.anim_next_location.transform.eulerAngles.z, 3);
		cur.setCursorHandLook(cursor_priorities.confirmer);
		Assert.True(cur.inventory_obj.activeSelf);
		Assert.False(cur.anim_next_location.activeSelf);
		cur.setCursorHidden(cursor_priorities.confirmer);
		Assert.False(cur.inventory_obj.activeSelf || cur.cursor.enabled || cur.wire_cursor.enabled || cur.anim_foot.activeSelf);
		// Clearing the confirmer falls back to the wire request made at the start.
		cur.clearCursor(cursor_priorities.confirmer);
		Assert.True(cur.wire_cursor.enabled);
		Assert.Same(cur.wireBlueTexture, cur.wire_cursor.sprite);
	}
}
