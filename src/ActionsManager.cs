/*
 * Singleton that ties player clicks to scene actions. Hovering an ActiveObject calls actionEnter,
 * and clicking it opens the explorer through click. A chosen verb goes through select_action,
 * which takes a CommonAction from the object's Actions and either executes it at once or walks the
 * hero to its closePosition first (go_to_action, then onComeCloseToAction). While cur_action is
 * set, Update feeds it per-frame updates instead of reading clicks, and actionFinished clears it.
 * Clicks on empty ground move the hero, clamped to move_zone, unless a DarkZone stops the walk and
 * runs its own action instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class ActionsManager : Singleton<ActionsManager>
{
	public Sprite commonTexture;
	public Sprite cursorTexture;
	public Sprite pointerTexture;
	public Sprite handTexture;
	public Sprite walkTexture;

	private Vector2 hotSpot = Vector2.zero;
	public Material common_mat;
	public Material highlight_mat;
	public Material borders_highlight_mat;

	/// <summary>
	/// While true, ground clicks and object hover or clicks are ignored; it is toggled by
	/// enterCustomAction and exitCustomAction.
	/// </summary>
	public bool custom_action;

	public BoxCollider2D move_zone;

	public bool movementActive_ = true;

	private CursorMode cursorMode = CursorMode.Auto;

    /// <summary>
    /// activeObject is the object under the pointer and is cleared by actionExit. lastActiveObject
    /// keeps the last entered object after the pointer leaves, so select_action and
    /// try_close_explorer still know which object the explorer belongs to.
    /// </summary>
    private ActiveObject activeObject;
    private ActiveObject lastActiveObject_;

    public bool complex_cutscene { get; set;}

    public ActiveObject lastActiveObject
    {
        get { return lastActiveObject_; }
        set { lastActiveObject_ = value; }
    }

    private MainCharacter player;
    private CharacterMovement characterMovement;
    private InventoryManager inventory;
    private Vector3 last_click_pos;

    private CustomCursor cursor;

    private IEnumerator action_check_cour;

    private CommonAction cur_action_;
    public bool actionActive_;

    public bool actionActive
    {
        get { return actionActive_; }
        set { actionActive_ = value; }
    }

    public bool movementActive
    {
        get { return movementActive_; }
        set { movementActive_ = value; }
    }

    private CommonAction cur_action
    {
        get { return cur_action_; }
        set { cur_action_ = value; }
    }

    /// <summary>
    /// Set by go_to_action and cleared on arrival or when a dark zone takes over; while set, Update
    /// skips MakeUpdate and click_detected ignores clicks.
    /// </summary>
    bool walkToAction;

    bool inInventoryArea;
    /// <summary>
    /// Set by this component's own mouse enter and exit, so ground clicks over this object's
    /// collider do not move the hero.
    /// </summary>
    bool near_area = false;

    public bool cutscene_active;
    public bool haveCurAction()
    {
        return cur_action != null;
    }

    bool inWalkZone;

    public bool isPointerActive;

	public bool isMainMenu;

    public DarkZone darkZone;

    public ActiveObject lastEnteredActiveObject;

	/// <summary>
	/// Called from ActiveObject.OnDisable, so disabling the object the explorer was opened for also
	/// closes the explorer.
	/// </summary>
	public void try_close_explorer(ActiveObject activeObject)
    {
        if (lastActiveObject == activeObject)
        {
            player.explorer.close_explorer(false);
        }
    }

    /// <summary>
    /// Caches the shared singletons that later calls read without null checks. The main menu gets
    /// the pointer cursor, and other scenes get setCursorLupa(false) at common priority.
    /// </summary>
    private void Start()
    {
        player = Singleton<MainCharacter>.Instance;
        characterMovement = player.characterMovement;
        inventory = Singleton<InventoryManager>.Instance;
        cursor = Singleton<CustomCursor>.Instance;
        if(isMainMenu)
			cursor.setCursorPointer(cursor_priorities.common);
		else
			cursor.setCursorLupa(false, cursor_priorities.common);
	}

	public void setDarkZone(DarkZone darkZone)
	{
		this.darkZone = darkZone;
		checkDarkZoneMove();
	}

	public void clearDarkZone()
	{
		darkZone = null;
	}

	/// <summary>
	/// Returns true whenever a dark zone is set and accepts the current walk direction. It stops
	/// the hero and runs the zone's action only if he is actually moving, so the call from
	/// setDarkZone while standing still only reports.
	/// </summary>
	public bool checkDarkZoneMove()
	{
		if (darkZone != null && darkZone.check(player.characterMovement.walk_right))
		{ 
			if(player.characterMovement.inProcess)
			{
				player.characterMovement.stop_move();
				walkToAction = false;
				self_call_action(darkZone.action);
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// Checks the direction toward the target before any move starts. Example: the target lies to
	/// the right, isWalkRight gives true and darkZone.check(true) passes, so the zone action runs,
	/// true is returned and the caller skips move_to_point.
	/// </summary>
	public bool checkDarkZoneMoveStart(Vector3 mouse_pos)
	{
		bool walk_right = player.characterMovement.isWalkRight(mouse_pos);
		if (darkZone != null && darkZone.check(walk_right))
		{
			walkToAction = false;
			self_call_action(darkZone.action);
			return true;
		}
			return false;
	}

    public void Death()
    {
	}

    /// <summary>
    /// The foot cursor appears only when no action is running and the explorer pointer is not
    /// active; leaving the zone always clears the walk_zone cursor priority.
    /// </summary>
    public void walk_zone(bool enter)
	{
		inWalkZone = enter;

		if(inWalkZone)
		{
			if (actionActive || isPointerActive)
				return;

			Singleton<CustomCursor>.Instance.setCursorFoot(cursor_priorities.walk_zone);
		}
		else
		{
			Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.walk_zone);
		}
	}

	public bool invActive()
	{ 
		return Singleton<InventoryManager>.Instance.active_inv_item != null;
	}

    /// <summary>
    /// Rejected while an action or cutscene runs, when no object is given, or when an inventory
    /// item is held. Otherwise the object is registered, walking stops, the explorer pointer cursor
    /// is set, and isPointerActive keeps walk_zone from replacing it before the explorer opens.
    /// </summary>
    public void click(bool lipsOn, ActiveObject activeObject = null, bool shoudActionEnter = true)
    {
        if (actionActive || cutscene_active || activeObject == null)
            return;

        if (inventory.active_inv_item != null)
        {
            return;
        }

		if(shoudActionEnter)
        	actionEnter(activeObject);

		stopCurrentAction();
		cursor.setCursorPointer(cursor_priorities.explorer);
        isPointerActive = true;


        player.explorer.Open(lipsOn, activeObject);
    }

	/// <summary>
	/// Skips the explorer and runs the hovered object's get action directly; the collider is
	/// disabled first so the object stops receiving mouse events.
	/// </summary>
	public void click_next_location()
	{

		if (actionActive || cutscene_active || activeObject == null)
			return;

		if (inventory.active_inv_item != null)
		{
			return;
		}

		stopCurrentAction();

		activeObject.coll.enabled = false;

		select_action(explorer_action.get);
		cursor.setCursorLupa(false, cursor_priorities.explorer);
	}

    /// <summary>
    /// Both cutscene calls drop the current action without calling its forced_close.
    /// </summary>
    public void cutscene_start()
    {
        actionActive_ = false;
        cur_action_ = null;
        cutscene_active = true;
    }

    public void cutscene_end()
    {
        actionActive_ = false;
        cur_action_ = null;
        cutscene_active = false;
    }

    /// <summary>
    /// Clears the action state, fires action_finished and drops the explorer cursor. The object
    /// still under the pointer gets OnMouseEnter again because its earlier hover returned early
    /// while the action was busy, so its highlight and cursor come back.
    /// </summary>
    public void actionFinished()
    {
        actionActive_ = false;
        cur_action_ = null;
		EventManager.TriggerEvent("action_finished");
        cursor.clearCursor(cursor_priorities.explorer);
        if (lastEnteredActiveObject != null)
        {
            lastEnteredActiveObject.OnMouseEnter();
        }
    }

	/// <summary>
	/// Requires cur_action to be set. If a dark zone blocks the walk, the zone's action replaces
	/// cur_action through self_call_action, and onComeCloseToAction never runs for the original.
	/// </summary>
	public void go_to_action()
    {
        walkToAction = true;

        Vector2 pos = cur_action.closePosition();

        Debug.Log("got to action");

        if (!checkDarkZoneMoveStart(pos))
        {
            player.characterMovement.move_to_point(pos,
            onComeCloseToAction);
        }
    }

    /// <summary>
    /// Arrival callback passed to move_to_point. The hovered object's hover is cleared, and the
    /// hero turns first if the action asks for a direction. actionActive_ is set before execute, so
    /// an execute that calls actionFinished at once still leaves it false.
    /// </summary>
    public void onComeCloseToAction()
    {
        walkToAction = false;
        if (lastEnteredActiveObject != null)
        {
            lastEnteredActiveObject.OnMouseExit();
        }
        if (cur_action.need_direction)
        {
            Singleton<AnimationsManager>.Instance.handle_rotation(cur_action.direction_right);
        }
        actionActive_ = true;
        cur_action.execute();
    }

    /// <summary>
    /// Expects lastActiveObject to have been set by actionEnter, and re-enables the collider that
    /// click_next_location disabled.
    /// </summary>
    public void select_action(explorer_action action)
    {
        if (lastActiveObject != null)
            lastActiveObject.coll.enabled = true;
        Actions defActions = lastActiveObject.actions;

        switch (action)
        {
            case explorer_action.look:
                if (defActions.look != null)
                {
                    cur_action = defActions.look;
                }
                break;
            case explorer_action.get:
                if (defActions.get != null)
                {
                    cur_action = defActions.get;
                }
                break;
            case explorer_action.talk:
                if (defActions.talk != null)
                {
                    cur_action = defActions.talk;
                }
                break;
        }
        // A verb with no action leaves cur_action unchanged: for example, talk on an object with
        // no talk_obj keeps it null, and the call returns without doing anything.
        if (cur_action == null) return;
        if (cur_action.isWalkCloseNeed())
        {
            go_to_action();
        }
        else
        {
            actionActive_ = true;
            cur_action.execute();
        }
    }

	/// <summary>
	/// Same start path as select_action for an action given directly, as ItemAction.use does.
	/// </summary>
	public void call_action(CommonAction action)
    {
        if (lastActiveObject != null)
            lastActiveObject.coll.enabled = true;
        cur_action = action;
        if (cur_action.isWalkCloseNeed())
        {
            go_to_action();
        }
        else
        {
            actionActive_ = true;
            cur_action.execute();
        }
    }

    public void forced_close_action()
    {
        cur_action?.forced_close();
    }

    public void forced_call_action(CommonAction action)
    {
        forced_close_action();
        self_call_action(action);
    }

    /// <summary>
    /// Used by actions that start themselves and by dark zones. It replaces any current action
    /// without closing it, and finally clears the hover on lastActiveObject so its highlight and
    /// description go away.
    /// </summary>
    public void self_call_action(CommonAction action)
    {
        cur_action = action;

        if (cur_action.isWalkCloseNeed())
            go_to_action();
        else
        {
            actionActive_ = true;
            cur_action.execute();
        }

        if (lastActiveObject != null)
            lastActiveObject.OnMouseExit();
    }

    public void actionEnter(ActiveObject activeObject)
    {
        this.activeObject = activeObject;
        lastActiveObject = activeObject;
        cursor.setCursorLupa(true, cursor_priorities.active_object);
    }

    /// <summary>
    /// Clears only if the leaving object is the current one, so a late exit from a previous object
    /// cannot wipe a newly entered one.
    /// </summary>
    public void actionExit(ActiveObject activeObject)
    {
        if (this.activeObject == activeObject)
        {
            this.activeObject = null;
            cursor.clearCursor(cursor_priorities.active_object);
        }
    }

    public void setInventoryArea(bool active)
    {
        inInventoryArea = active;
    }

    /// <summary>
    /// Every listed condition must hold before a ground click moves the hero.
    /// </summary>
    public void click_detected()
    {
        if (activeObject == null &&
            !actionActive &&
           !cutscene_active &&
            !inInventoryArea &&
            !near_area &&
           !custom_action &&
            !complex_cutscene &&
            !Singleton<SettingsMenuManager>.Instance.active &&
            movementActive &&
            !walkToAction &&
            !Singleton<Explorer>.Instance.haveCurrentAction())
        {
            Vector3 pos = Singleton<MainCharacter>.Instance.mouse_pos();
            pos = checkMoveBorders(pos);

            // Targets within 2 units horizontally are ignored: with the hero at x = 5, a click at
            // x = 6.5 gives 1.5 and nothing happens.
            if(Mathf.Abs(player.transform.position.x - pos.x) < 2.0f)
                return;

            // The explorer is closed only when the move really starts, not when a dark zone takes
            // over.
            if (!checkDarkZoneMoveStart(pos))
            {
                player.characterMovement.move_to_point(pos);
                Singleton<Explorer>.Instance.close_explorer(true);
            }
        }
    }

    /// <summary>
    /// Clamps only x to move_zone's bounds and leaves y and z as they are. With bounds from -10 to
    /// 10, a click at x = 14 becomes (10, y, z). Without a zone, the position is returned
    /// unchanged.
    /// </summary>
    public Vector3 checkMoveBorders(Vector3 pos)
	{
        if (move_zone == null)
            return pos;
        float max_x = move_zone.bounds.max.x;
        float min_x = move_zone.bounds.min.x;

        float new_x = Mathf.Clamp(pos.x, min_x, max_x);

        if(new_x != pos.x)
        {
            return new Vector3(new_x, pos.y, pos.z);
        }
        return pos;
    }

    public void enterCustomAction()
    {
        custom_action = true;
    }

    public void exitCustomAction()
    {
        custom_action = false;
    }

    /// <summary>
    /// Stops only walking and leaves cur_action in place; it does nothing during cutscenes, so a
    /// right click cannot halt scripted movement.
    /// </summary>
    public void stopCurrentAction()
    {
        if(cutscene_active)
            return;
        player.characterMovement.stop_move();
    }

    /// <summary>
    /// While an action is current, clicks are ignored; it gets the per-frame updates once it runs,
    /// not while the hero walks to it.
    /// </summary>
    private void Update()
    {
        // A killed hero freezes everything here: neither the current action's update nor mouse
        // input is processed.
        if (player.killed)
        {
            return;
        }

        if (cur_action != null)
        {
            if (!walkToAction)
                cur_action.MakeUpdate();
            return;
        }

        // player.disable blocks only new clicks; a running action has already been updated by the
        // branch above, which returns first.
        if (!player.disable)
        {
            if (Input.GetMouseButtonDown(0))
            {
                click_detected();
            }
            if (Input.GetMouseButtonDown(1))
            {
                stopCurrentAction();
            }
        }
    }

    public void OnMouseEnter()
    {
        near_area = true;
    }

    public void OnMouseExit()
    {
        near_area = false;
    }
}
