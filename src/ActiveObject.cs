/*
 * Makes a scene object hoverable and clickable. Hovering swaps its sprites to ActionsManager's
 * highlight material, shows its localized description and registers it with ActionsManager.
 * Clicking opens the explorer, or, with an inventory item held, passes the object's item action to
 * InventoryManager. Objects without any sprite get an instantiated highlighter prefab that is
 * toggled instead. condition gates hover, exit and click alike.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActiveObject : MonoBehaviour
{
	[HideInInspector]
    public Collider2D coll;
    public SpriteRenderer spr;
    public List<SpriteRenderer> spr_list = new List<SpriteRenderer>();
    public Actions actions;
    public string desc;
    public Condition condition;
    public bool borders_only;
    public bool deactivate_highlight;
    public bool follow_parent;
    public bool lipsOn = false;
    public bool alternative_highlighter = false;
    private bool mouse_entered;
    private bool destroyed;

    protected ActionsManager actionsManager;


    private GameObject highlighter;
    private ObjectHighlighter common_highlighter;

    /// <summary>
    /// A sprite is looked for on this object and, only when spr_list is empty, on the parent.
    /// actionsManager must be set before dehighligh, which reads its materials, so every object
    /// starts with the common material.
    /// </summary>
    protected void Start()
    {
        coll = GetComponent<Collider2D>();
		if (spr == null)
		{
			spr = GetComponent<SpriteRenderer>();
		}

        if (spr == null && spr_list.Count == 0 && transform.parent != null)
        {
            spr = transform.parent.GetComponent<SpriteRenderer>();
        }

        actionsManager = Singleton<ActionsManager>.Instance;
        dehighligh();
		common_highlighter = Singleton<ObjectHighlighter>.Instance;
        common_highlighter.record_object(this);
		check_highlight();
    }

    /// <summary>
    /// Only objects without any sprite get a highlighter, placed at the collider's center. It is
    /// parented only with follow_parent; otherwise it sits at the scene root and does not move with
    /// the object.
    /// </summary>
    private void check_highlight()
    {
        if(spr != null || spr_list.Count != 0)
            return;

        Vector3 pos = coll.bounds.center;
        Transform target_transform = null;
        if (follow_parent)
        {
            target_transform = transform;
        }
        GameObject target_highlighter = alternative_highlighter ? common_highlighter.highlighter_alternative : common_highlighter.highlighter;
        highlighter = Instantiate(target_highlighter, pos, Quaternion.identity, target_transform);
    }

    private void OnDestroy()
    {
        destroyed = true;
        if (highlighter != null)
            Destroy(highlighter);
    }

    /// <summary>
    /// Skipped after OnDestroy has run and while GameMaster is loading. Otherwise a hovered object
    /// runs its exit so highlight, description and registration do not linger, then the explorer
    /// closes if it was opened for this object.
    /// </summary>
    private void OnDisable()
    {
        if(destroyed)
            return;
        if (GameMaster.instance.loading)
            return;

        if (mouse_entered)
        {
            OnMouseExit();
        }

        if (actionsManager == null)
            return;
		actionsManager.try_close_explorer(this);
    }

    protected void OnMouseDown()
    {
        if (!condition.Test())
        {
            return;
        }

        // Same busy checks as hover: clicks during an action, cutscene, custom action, open
        // settings or blocked movement are dropped.
        if (actionsManager.actionActive || actionsManager.haveCurAction() || actionsManager.cutscene_active || actionsManager.custom_action || Singleton<SettingsMenuManager>.Instance.active || !actionsManager.movementActive)
            return;

        if (Singleton<InventoryManager>.Instance.active_inv_item != null)
        {
            Singleton<InventoryManager>.Instance.onActiveObjectClick(actions.item);
            return;
        }

        actionsManager.click(lipsOn, this);
    }

    public void OnMouseEnter()
    {
        if (!condition.Test())
        {
            return;
        }
        // Recorded before the busy checks so that actionFinished can replay this hover once the
        // action ends.
        Singleton<ActionsManager>.Instance.lastEnteredActiveObject = this;

        if (actionsManager.actionActive || actionsManager.haveCurAction() || actionsManager.cutscene_active || actionsManager.custom_action ||
              Singleton<SettingsMenuManager>.Instance.active || !actionsManager.movementActive)
            return;
        mouse_entered = true;
        // With the explorer already open, the object still highlights but does not become
        // ActionsManager's active object, so the explorer's object stays lastActiveObject.
        if (!Singleton<Explorer>.Instance.isOpened())
        {
            actionsManager.actionEnter(this);
        }
        highligh();

        Singleton<DescManager>.Instance.show_desc(Localization.tr(desc));
    }

    public void OnMouseExit()
    {
        if (!condition.Test())
        {
            return;
        }
        // Unlike enter, exit ignores the busy flags, so a hover always gets undone while condition
        // holds.
        Singleton<ActionsManager>.Instance.lastEnteredActiveObject = null;
        actionsManager.actionExit(this);
        dehighligh();
        mouse_entered = false;
        Singleton<DescManager>.Instance.hide_desc();
    }

    /// <summary>
    /// With borders_only, the spr_list sprites are shown only while highlighted and use the border
    /// material. deactivate_highlight turns off both highlight and dehighlight.
    /// </summary>
    public void highligh()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (deactivate_highlight)
        {
            return;
        }
        Material mat = borders_only ? actionsManager.borders_highlight_mat : actionsManager.highlight_mat;
        if (borders_only)
        {
            change_active(true);
        }
        change_material(mat);

        if (highlighter != null)
        {
            highlighter.SetActive(true);
        }
    }

	public void dehighligh()
	{
		if (deactivate_highlight)
		{
			return;
		}
		Material mat = actionsManager.common_mat;
        if (borders_only)
        {
            change_active(false);
        }
        change_material(mat);

        if (highlighter != null)
        {
            highlighter.SetActive(false);
        }
	}

    private void change_material(Material mat)
    {
		if (spr != null)
        {
            spr.material = mat;
        }

        foreach (SpriteRenderer s_spr in spr_list)
        {
            s_spr.material = mat;
        }
    }

    private void change_active(bool active)
    {
        foreach (SpriteRenderer s_spr in spr_list)
        {
            s_spr.enabled = active;
        }
    }
}
