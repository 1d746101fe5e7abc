/*
 * Steps a comic through the Animator's "stage" integer. A timeout advances the first stage after 4
 * seconds; after that, stage_finished arms a click wait and shows the click cursor, and the next
 * left click advances the stage and clears that cursor. It also runs a counter coroutine that
 * writes start_num into a text mesh.
 */
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using UnityEngine.Playables;
using TMPro;

public class ComicsManager_1 : MonoBehaviour
{
    public PlayableDirector cutscene;
    public CutsceneManager2 cutsceneManager;

    public TextMeshProUGUI textMesh;

    public int start_num = 137;

    System.Collections.IEnumerator process_en;
    bool processActive;

    Animator anim;
    bool wait_for_click;

    public LocationPortal portal;

    public void Start() {
        update_mesh();
        anim = GetComponent<Animator>();
        Utils.SetTimeOut(() => { 
            next_scene(); 
        }, 4);
        Utils.SetTimeOut(() => {
            Singleton<CustomCursor>.Instance.setCursorPointer(cursor_priorities.ui_buttons, false);
        }, 0.5f);
    }

    public void Update() {
        if (Input.GetMouseButtonDown(0) && wait_for_click) {
            next_scene();
        }
    }

    public void play_lift_cutscene() {
        cutsceneManager.self_execute();
    }

    public void finish_comic() {
        portal.use();
    }


    public void next_scene() {
        int stage = anim.GetInteger("stage");
        anim.SetInteger("stage", stage + 1);
        wait_for_click = false;
        Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.monolog);
    }

    public void start_digits_process() {
        processActive = true;
        process_en = process();
        StartCoroutine(process_en);
    }

    /// <summary>
    /// Clearing processActive before stopping keeps the flag consistent if the coroutine is
    /// restarted.
    /// </summary>
    public void stop_digits_process() {
        processActive = false;
        StopCoroutine(process_en);
    }

    public void eye_move_set() {
        anim.SetBool("eye", true);
    }

    public void stage_finished(int stage) {
        wait_for_click = true;
        Singleton<CustomCursor>.Instance.setCursorLkm(cursor_priorities.monolog);
    }

    public void eye_move_reset() {
        anim.SetBool("eye", false);
    }

    private void update_mesh() {
        textMesh.text = start_num.ToString();
    }

    /// <summary>
    /// The first loop ticks slow to fast, waiting 0.7, 0.65 and so on down to about 0.25 seconds,
    /// so roughly nine or ten ticks depending on float drift. The second loop then ticks every 0.2
    /// seconds.
    /// </summary>
    IEnumerator process() {
        float wait_time = 0.7f;
        while (wait_time >= 0.25f) {
            yield return new WaitForSeconds(wait_time);
            wait_time -= 0.05f;
            start_num += 1;
            update_mesh();
        }
        // Keeps counting while the process is active, or until the number reaches 1000 even after
        // it is turned off.
        while(processActive || start_num < 1000) {
            yield return new WaitForSeconds(0.2f);
            start_num++;
            update_mesh();
        }
    }
}
