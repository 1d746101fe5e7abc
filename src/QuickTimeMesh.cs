/*
 * Runs a timed click challenge drawn as a UI mesh. show() stores a QuickTimeAction, loads its zone
 * data (one asset, or a queue built from dataArr), resets the round through init_setup and starts
 * it. Each Update moves current_value between 0 and 100 at speed, bouncing at the ends, slides the
 * runner along runner_track_ends and counts the timer down until reaction_time runs out. A mouse
 * click tests current_value against red zones, then green; a hit with more queued data restarts
 * after a second, otherwise hide is scheduled. The mesh is rebuilt from green_zones, red_zones and
 * result, and onHide hands result to the action's call_back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A span of the 0–100 track; start may exceed end until normalize_zones swaps them, and the hit
/// test treats both bounds as exclusive.
/// </summary>
[System.Serializable]
public class QTZone
{
	[Range(0, 100)]
	public float start;

	[Range(0, 100)]
	public float end;

	public void swap() {
		float temp = end;
		end = start;
		start = temp;
	}
}

/// <summary>
/// Asset holding one round's zone layout; init copies its arrays into the mesh's own green_zones
/// and red_zones.
/// </summary>
[CreateAssetMenu(fileName = "QuickTimeData", menuName = "QuickTime/QuickTimeData")]
public class QuickTimeZoneData : ScriptableObject {
	public QTZone[] green_zones;
	public QTZone[] red_zones;
}

public class QuickTimeMesh : MaskableGraphic
{
	/// <summary>
	/// Rounds still to play after the current one; init_data fills it from dataArr and
	/// try_update_from_queue takes one per hit.
	/// </summary>
	private Queue<QuickTimeZoneData> dataQueue = new Queue<QuickTimeZoneData>();

	public QTZone[] green_zones;
	public QTZone[] red_zones;
	public QuickTimeZoneData data;

	[Range(0, 100)]
	public float current_value;
	public float speed;

	private float time_passed;

	public float pointer_width = 1;
	public float reaction_time = 10;
	private bool right = true;

	private bool active = false;

	public QuickTimeTimer timer;
	public RectTransform runner;

	public Color32 green_zone_color = Color.green;

	public Color32 back_color = Color.white;
	
	public Color32 red_zone_color = Color.red;
	public Color32 timer_color = Color.yellow;

	public Vector3 timer_offset;

	public string name;

	/// <summary>
	/// Reports the finished round to ActionsManager and passes result to the action's call_back;
	/// hide schedules it after 0.5 seconds when the animator is left open.
	/// </summary>
	public void onHide() {
		Singleton<ActionsManager>.Instance.actionFinished();
		last_action.call_back(result);
	}

	public void onShow() {
		active = true;
	}
	


	/// <summary>
	/// A single data asset on the action is used as is and the queue stays empty; otherwise every
	/// asset in dataArr is queued and the first becomes data. With an empty dataArr, data stays
	/// null and init keeps the previous zones.
	/// </summary>
	private void init_data() {
		dataQueue.Clear();
		data = last_action.data;
		if (data == null) {
			foreach (QuickTimeZoneData zone_data in last_action.dataArr) {
				dataQueue.Enqueue(zone_data);
			}
			
			try_update_from_queue();
		}
	}

	private bool try_update_from_queue() {	
		if (dataQueue.Count > 0) {
			data = dataQueue.Dequeue();
			return true;
		}
		return false;
	}

	/// <summary>
	/// If the animator's show flag is already set, onShow is called at once; otherwise only the
	/// flag is set and active stays false until onShow is called. last_action is stored first
	/// because init_data and init_setup both read it.
	/// </summary>
	public void show(QuickTimeAction last_action) {
		this.last_action = last_action;

		if (anim.GetBool("show")) {
			onShow();
		} else {
			anim.SetBool("show", true);
		}

		init_data();
		init_setup();
	}

	/// <summary>
	/// Resets one round: speed is made positive because the runner restarts at 0 moving right, the
	/// timer is filled, the runner is put at the left end and the mesh is marked for rebuild.
	/// </summary>
	public void init_setup() {
		result = quickTimeResult.none;

		anim.SetBool("runner_green", false);
		anim.SetBool("error", false);
		passes = 0;
		time_passed = 0;
		right = true;
		if (speed < 0) {
			speed *= -1;
		}
		init();
		current_value = 0;
		normalize_zones();
		timer.MakeUpdate(1);
		runner.anchoredPosition = new Vector3(runner_track_ends.x, runner.anchoredPosition.y);

		SetVerticesDirty();
		SetMaterialDirty();
	}


	public void hide(quickTimeResult result, bool force_hide = false) {
		active = false;
		if (last_action.hideOnEnd | force_hide) {
			anim.SetBool("show", false);
		} else {
			Utils.SetTimeOut(onHide, 0.5f);
		}
	} 

	private static QuickTimeMesh m_Instance;

	public static QuickTimeMesh Instance 
	{
		get{ 
			if(m_Instance==null){
			m_Instance = (QuickTimeMesh) FindObjectOfType(typeof(QuickTimeMesh));}
			
			return m_Instance;
		}
	}

	protected override void Start()
	{
		current_value = 0;
		active = false;
	}
	private void init() {
		if (data == null) return;
		// Array.Clone copies only the arrays; the QTZone objects are shared with the data asset,
		// so normalize_zones swaps them in the asset as well.
		red_zones = (QTZone[])data.red_zones.Clone();
		green_zones = (QTZone[])data.green_zones.Clone();
	}

	private void normalize_zones() {
		foreach (QTZone zone in green_zones) {
			if (zone.start > zone.end) {
				zone.swap();
			}
		}

		foreach (QTZone zone in red_zones) {
			if (zone.start > zone.end) {
				zone.swap();
			}
		}
	}
	
	public Animator anim;
	
	private quickTimeResult result;
	private int passes;
	
	private QuickTimeAction last_action;
	
	void Update()
	{
		if (active == false) {
			return;
		}

		// && binds tighter than ||, so this reads as moving right at or past 100, or moving left
		// at or below 0; e.g. at 100.4 moving right, speed 30 becomes -30.
		if (right && current_value >= 100 || !right && current_value <= 0) {
			right = !right;
			speed *= -1;
			passes ++;
		}
		time_passed += Time.deltaTime;
		// Running out of time forces a miss and closes the animator; the rest of this frame still
		// moves the runner, but the click check is skipped because hide cleared active.
		if (time_passed > reaction_time) {
			result = quickTimeResult.miss;
			hide(result, true);
		}

		// Fraction of time left, e.g. reaction_time 10 with 2.5 seconds passed gives 0.75.
		timer.MakeUpdate((reaction_time - time_passed) / reaction_time);
		current_value += Time.deltaTime * speed;

		// Mathf.Lerp clamps its factor to 0..1, so overshoot past 0 or 100 leaves the runner at
		// the track end; at value 50 it sits at -23.8, midway between -298.2 and 250.6.
		float runner_coord = Mathf.Lerp(runner_track_ends.x, runner_track_ends.y, current_value / 100);
		runner.anchoredPosition = new Vector3(runner_coord, runner.anchoredPosition.y);	

		if (active && Input.GetMouseButtonDown(0)) {
			check_click();
		}
	}

	/// <summary>
	/// Anchored x of the runner at value 0 (x) and at value 100 (y); a pair of x coordinates, not a
	/// point.
	/// </summary>
	private Vector2 runner_track_ends = new Vector2(-298.2f, 250.6f);

	/// <summary>
	/// Marks the mesh dirty so populate_zones draws the result overlay, and stops the runner. A hit
	/// with another queued asset restarts the round after one second instead of hiding; every other
	/// outcome hides after one second.
	/// </summary>
	private void onClickCheck(quickTimeResult result, bool hit) {
		this.result = result;
		OnRectTransformDimensionsChange();
		active = false;
		if (hit) {
			anim.SetBool("runner_green", true);

			if (try_update_from_queue()) {
				Utils.SetTimeOut(() => { init_setup(); onShow(); }, 1);
				return;
			}
		} else {
			anim.SetBool("error", true);
		}
		Utils.SetTimeOut(() => hide(result), 1);

	}

	/// <summary>
	/// Red zones are tested first, so a value inside both a red and a green zone is a
	/// critical_miss; a value in neither is a plain miss.
	/// </summary>
	private void check_click() {
		foreach (QTZone zone in red_zones) {
			if (check_zone (zone)) {
				onClickCheck(quickTimeResult.critical_miss, false);
				return;
			}
		}

		foreach (QTZone zone in green_zones) {
			if (check_zone (zone)) {
				onClickCheck(quickTimeResult.hit, true);
				return;
			}
		}

		onClickCheck(quickTimeResult.miss, false);
	}

	private bool check_zone(QTZone zone) {
		return check_val(current_value, zone.start, zone.end);
	}

	/// <summary>
	/// Strict bounds: with a zone of 40–60, a value of exactly 40 or 60 counts as outside.
	/// </summary>
	private bool check_val(float val, float min, float max) {
		return val < max && val > min;
	}
	
	private void populate_zones(VertexHelper vh) {
		vh.Clear();
		// Minus the pivot, scaled by the rect size, is the rect's bottom-left corner in local
		// space; e.g. width 200, height 20, pivot (0.5, 0.5) gives (-100, -10), and a zone
		// starting at 25 begins at x -50.
		Vector2 origin = Vector2.zero - rectTransform.pivot;

		float width = rectTransform.rect.width;
		float height = rectTransform.rect.height;
		origin.x *= width;
		origin.y *= height;

		// Quads are drawn in the order added: background, then green, then red over green, then
		// the result overlay over everything.
		AddQuad(vh, origin, origin + width*Vector2.right + height*Vector2.up, Vector2.zero, Vector2.one, back_color);
		
		foreach (QTZone green_zone in green_zones) {
			Vector2 start = origin + width * green_zone.start / 100 * Vector2.right;
			Vector2 end = origin + width * green_zone.end / 100 * Vector2.right + height*Vector2.up;

			AddQuad(vh, start, end, Vector2.zero, Vector2.one, green_zone_color);
		}

		foreach (QTZone red_zone in red_zones) {
			Vector2 start = origin + width * red_zone.start / 100 * Vector2.right ;
			Vector2 end = origin + width * red_zone.end / 100 * Vector2.right + height*Vector2.up;

			AddQuad(vh, start, end, Vector2.zero, Vector2.one, red_zone_color);
		}

		// Once a click is resolved the whole rect is covered in green for a hit and in red for any
		// other result.
		if (result != quickTimeResult.none) {
			Color32 result_color = result == quickTimeResult.hit ? green_zone_color : red_zone_color;
			AddQuad(vh, origin, origin + width*Vector2.right + height*Vector2.up, Vector2.zero, Vector2.one, result_color);			
		}
	}

	private void new_mesh(VertexHelper vh) {
		vh.Clear();
		Vector2 origin = Vector2.zero - rectTransform.pivot;
		origin.x *= rectTransform.rect.width;
		origin.y *= rectTransform.rect.height;

		AddQuad(vh, origin, origin + 10*Vector2.right + rectTransform.rect.height*Vector2.up, Vector2.zero, Vector2.one, Color.red);
		AddQuad(vh, origin + 10*Vector2.right, origin + 20*Vector2.right + rectTransform.rect.height*Vector2.up, Vector2.zero, Vector2.one, Color.blue);
		AddQuad(vh, origin + 20*Vector2.right, origin + 30*Vector2.right + rectTransform.rect.height*Vector2.up, Vector2.zero, Vector2.one, Color.white);			

	}

	 public Texture texture
    {
        get
        {
            return m_Texture;
        }
        set
        {
            if (m_Texture == value)
                return;

            m_Texture = value;

            SetVerticesDirty();
            SetMaterialDirty();
        }
    }

	/// <summary>
	/// onClickCheck also calls this to mark vertices and material dirty.
	/// </summary>
	protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();
        SetVerticesDirty();
        SetMaterialDirty();
    }

	[SerializeField] Texture m_Texture;

	public override Texture mainTexture
    {
        get
        {
            // Without a texture, Graphic's white texture is used so vertex colours show unchanged.
            return m_Texture == null ? s_WhiteTexture : m_Texture;
        }
    }

	/// <summary>
	/// corner1 is bottom-left and corner2 top-right; vertices go bottom-left, bottom-right,
	/// top-right, top-left, and indices are offset by startIndex because the helper accumulates
	/// vertices from every quad.
	/// </summary>
	private void AddQuad(VertexHelper vh, Vector2 corner1, Vector2 corner2, Vector2 uvCorner1, Vector2 uvCorner2, Color32 color32)
    {
        int startIndex = vh.currentVertCount;

        UIVertex vert = new UIVertex();

        vert.position = corner1;
        vert.uv0 = uvCorner1;
        vert.color = color32;

        vh.AddVert(vert);

        vert.position = new Vector2(corner2.x, corner1.y);
        vert.uv0 = new Vector2(uvCorner2.x, uvCorner1.y);
        vert.color = color32;

        vh.AddVert(vert);

        vert.position = corner2;
        vert.uv0 = uvCorner2;
        vert.color = color32;

        vh.AddVert(vert);

        vert.position = new Vector2(corner1.x, corner2.y);
        vert.uv0 = new Vector2(uvCorner1.x, uvCorner2.y);
        vert.color = color32;

        vh.AddVert(vert);

        vh.AddTriangle(startIndex + 0, startIndex + 2, startIndex + 1);
        vh.AddTriangle(startIndex + 3, startIndex + 2, startIndex + 0);
    }

	protected override void OnPopulateMesh(VertexHelper vh)
    {
		populate_zones(vh);
    }
}
