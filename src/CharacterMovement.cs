/*
 * Walks the player, taken from Singleton<MainCharacter>, along x with linear iTween moves and
 * starts matching walk animations through AnimationsManager. Each move sets inProcess, and a
 * completion method named in the tween clears it. For plain moves that method is onComplete, which
 * idles and runs the stored callback. Cutscene moves instead raise "cutscene_step_finished", and
 * the smile move plays one more animation before onComplete. init_y holds the vertical line most
 * moves snap to, and lastPos holds the latest target. Start must run first, because it caches
 * player, animM and init_y.
 */
using System;
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
  public float speed;

  /// <summary>
  /// Set when a move begins and cleared only by the completion handlers, so stop_move leaves it as
  /// it was.
  /// </summary>
  public bool inProcess;
  public bool walk_right;
  /// <summary>
  /// Any value other than the empty string replaces the default "walk10" in move_to_point only.
  /// </summary>
  public string force_walk_anim_;
  Vector3 lastPos;

  MainCharacter player;

  /// <summary>
  /// Stored by move_to_point and run from onComplete. move_to_point_smile clears it, so that walk
  /// ends with no callback.
  /// </summary>
  Func callback;
  AnimationsManager animM;

  /// <summary>
  /// Starts at this component's own y, not the player's. teleport_to_point, change_y and
  /// move_to_point_up_cutscene update it.
  /// </summary>
  float init_y;



  // Start is called before the first frame update
  void Start()
  {
    player = Singleton<MainCharacter>.Instance;
    init_y = transform.position.y;
    animM = Singleton<AnimationsManager>.Instance;
  }

  /// <summary>
  /// The y of pos is discarded, so the walk is purely horizontal along init_y.
  /// </summary>
  public void move_to_point(Vector3 pos, Func callback = null)
  {
    this.callback = callback;

    pos.y = init_y;
    inProcess = true;
    // With the player at x=2.0 and a target of 2.2, the gap is 0.2 < 0.3, so any running tween
    // stops and onComplete idles and runs the callback with no walk.
    if (Mathf.Abs(player.transform.position.x - pos.x) < .3f)
    {
      iTween.Stop(player.gameObject);
      onComplete();
      return;
    }
    // A repeat request for the same target while walking is ignored so the walk animation is not
    // restarted; stop_move resets lastPos, so a stopped walk can be asked for again.
    if (pos == lastPos)
      return;
    iTween.Stop(player.gameObject);
    walk_right = pos.x > player.gameObject.transform.position.x;
    if (force_walk_anim_ != string.Empty)
    {
      animM.walk_start(walk_right, force_walk_anim_);
    }
    else
    {
      animM.walk_start(walk_right, "walk10");
    }
    lastPos = pos;
    // With linear easing and a fixed speed, the duration grows with distance. iTween calls
    // "onComplete" by name on this GameObject, so renaming that method breaks completion.
    iTween.MoveTo(player.gameObject, iTween.Hash("position", pos,
      "speed", speed, "easeType", iTween.EaseType.linear, "oncomplete", "onComplete", "oncompletetarget", this.gameObject));
  }

  /// <summary>
  /// Uses the same test as walk_right but changes no state.
  /// </summary>
  public bool isWalkRight(Vector3 pos)
  {
    return pos.x > player.gameObject.transform.position.x;
  }


  public void move_to_point_custom_cutscene_smile(float x)
  {
    inProcess = true;
    var pos = new Vector3(x, init_y, 0);
    lastPos = pos;
    iTween.Stop(player.gameObject);
    walk_right = pos.x > player.gameObject.transform.position.x;
    animM.walk_start(walk_right, "walk8_smile");
    iTween.MoveTo(player.gameObject, iTween.Hash("position", pos,
      "speed", speed, "easeType", iTween.EaseType.linear, "oncomplete", "onCompleteCustomCutscene", "oncompletetarget", this.gameObject));
  }

  /// <summary>
  /// Quarter speed, so a speed of 4 walks 1 unit per second.
  /// </summary>
  public void move_to_point_custom_cutscene_bokom(float x)
  {
    inProcess = true;
    var pos = new Vector3(x, init_y, 0);
    lastPos = pos;
    iTween.Stop(player.gameObject);
    walk_right = pos.x > player.gameObject.transform.position.x;
    animM.walk_start(walk_right, "walk10");
    iTween.MoveTo(player.gameObject, iTween.Hash("position", pos,
      "speed", speed/4, "easeType", iTween.EaseType.linear, "oncomplete", "onCompleteCustomCutscene", "oncompletetarget", this.gameObject));
  }

  /// <summary>
  /// Plays "walk_back" facing away from the direction of travel. No oncomplete is set, so inProcess
  /// stays set and no cutscene step event is raised.
  /// </summary>
  public void move_to_point_custom_cutscene_back(float x)
  {
    inProcess = true;
    var pos = new Vector3(x, init_y, 0);
    lastPos = pos;
    iTween.Stop(player.gameObject);
    walk_right = pos.x > player.gameObject.transform.position.x;
    animM.walk_start(!walk_right, "walk_back");
    iTween.MoveTo(player.gameObject, iTween.Hash("position", pos,
      "speed", speed/4, "easeType", iTween.EaseType.linear));
  }

  public void move_to_point_cutscene_back(float x)
  {
    inProcess = true;
    var pos = new Vector3(x, init_y, 0);
    lastPos = pos;
    iTween.Stop(player.gameObject);
    walk_right = pos.x > player.gameObject.transform.position.x;
    animM.walk_start(!walk_right, "walk_back");
    iTween.MoveTo(player.gameObject, iTween.Hash("position", pos,
      "speed", speed/4, "easeType", iTween.EaseType.linear, "oncomplete", "onCompleteCustomCutscene", "oncompletetarget", this.gameObject));
  }

  /// <summary>
  /// The Vector2 converts with z=0, and the new y becomes the line later moves keep.
  /// </summary>
  public void teleport_to_point(Vector2 pos)
  {
    player.gameObject.transform.position = pos;
    init_y = pos.y;
  }

  public void change_y(float y)
  {
    var cur_pos = player.gameObject.transform.position;
    player.gameObject.transform.position = new Vector3(cur_pos.x, y, cur_pos.z);
    init_y = y;
  }

  public void move_to_point_custom_cutscene(float x)
  {
    inProcess = true;
    // Takes y from this component's transform rather than init_y.
    var pos = new Vector3(x, transform.position.y, 0);
    lastPos = pos;
    iTween.Stop(player.gameObject);
    walk_right = pos.x > player.gameObject.transform.position.x;
    animM.walk_start(walk_right, "walk10");
    iTween.MoveTo(player.gameObject, iTween.Hash("position", pos,
      "speed", speed, "easeType", iTween.EaseType.linear, "oncomplete", "onCompleteCustomCutscene", "oncompletetarget", this.gameObject));
  }

  /// <summary>
  /// Moves vertically without stopping a running tween. walk_right is left unchanged, so the
  /// animation keeps its previous facing.
  /// </summary>
  public void move_to_point_up_cutscene(float y)
  {
    inProcess = true;
    var pos = new Vector3(player.gameObject.transform.position.x, y, 0);
    lastPos = pos;
    init_y = y;
    animM.walk_start(walk_right, "walk10");
    iTween.MoveTo(player.gameObject, iTween.Hash("position", pos,
      "speed", speed, "easeType", iTween.EaseType.linear, "oncomplete", "onCompleteCustomCutscene", "oncompletetarget", this.gameObject));
  }

  /// <summary>
  /// Unlike move_to_point, this skips the near-target and repeat checks and does not stop a running
  /// tween first.
  /// </summary>
  public void move_to_point_smile(float x)
  {
    callback = null;
    inProcess = true;
    var pos = new Vector3(x, init_y, 0);
    lastPos = pos;
    walk_right = pos.x > player.gameObject.transform.position.x;
    animM.walk_start(walk_right, "walk8_smile");
    iTween.MoveTo(player.gameObject, iTween.Hash("position", pos,
      "speed", speed, "easeType", iTween.EaseType.linear, "oncomplete", "onCompleteSmile", "oncompletetarget", this.gameObject));
  }

  public void onCompleteCustomCutscene()
  {
    inProcess = false;
    EventManager.TriggerEvent("cutscene_step_finished");
  }

  /// <summary>
  /// Runs onComplete only after "shlep_butt" finishes, so idle and the callback follow that
  /// animation.
  /// </summary>
  public void onCompleteSmile()
  {
    inProcess = false;
    animM.perform_animation("shlep_butt", string.Empty, () =>
    {
      this.onComplete();
    });
  }

  public void onComplete()
  {
    inProcess = false;
    animM.try_idle_start();
    if (this.callback != null)
      this.callback();
  }

  /// <summary>
  /// Setting lastPos to the current position lets move_to_point accept the old target again. The
  /// stored callback is not run.
  /// </summary>
  public void stop_move()
  {
    iTween.Stop(player.gameObject);
    lastPos = player.transform.position;
    animM.idle_start();
  }
}
