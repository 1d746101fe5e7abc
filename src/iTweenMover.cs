/*
 * Walks the object horizontally to a target x at constant speed with iTween while setting the walk
 * and stop animator triggers. move and move_cutscene differ only in the method iTween calls by
 * name on this object when the tween ends. The cutscene version also raises cutscene_step_finished
 * and invokes onStop.
 */
using UnityEngine;
using UnityEngine.Events;

public class iTweenMover : MonoBehaviour
{
    public float x;
    public float speed;
    public UnityEvent onStop;
    public Animator anim;

    void Start(){
        if (anim == null){
            anim = GetComponent<Animator>();
        }
    }

    public void move(float x = 0){
        // An argument of 0 means use the x field, so x = 0 itself cannot be passed as a target.
        if (x==0){
            x = this.x;
        }
        Vector3 tmp_position = transform.position;
		Vector3 endValue = new Vector3(x, tmp_position.y, tmp_position.z);
		if (anim!=null){
            // Clearing a pending stop trigger keeps it from cutting the new walk short.
            anim.ResetTrigger("stop");
			anim.SetTrigger("walk");
		}
		iTween.MoveTo(gameObject, iTween.Hash("position",endValue, "speed",speed, "easeType", "linear", "oncomplete", "onComplete", "oncompletetarget", this.gameObject));
	}

    public void move_cutscene(float x = 0){
        if (x==0){
            x = this.x;
        }
        Vector3 tmp_position = transform.position;
		Vector3 endValue = new Vector3(x, tmp_position.y, tmp_position.z);
		if (anim!=null){
            anim.ResetTrigger("stop");
			anim.SetTrigger("walk");
		}
		iTween.MoveTo(gameObject, iTween.Hash("position",endValue, "speed",speed, "easeType", "linear", "oncomplete", "onCompleteCutscene", "oncompletetarget", this.gameObject));
	}

    void onCompleteCutscene(){
		EventManager.TriggerEvent("cutscene_step_finished");
		onStop?.Invoke();
		if (anim!=null){
			anim.SetTrigger("stop");
		}
    }

	public void stop(){
		// Halts the tween; no stop trigger is set here.
		iTween.Stop(this.gameObject);
	}

	void onComplete(){
		if (anim!=null){
			anim.SetTrigger("stop");
		}
	}
}
