/*
 * Plays the startup disclaimer. It hides the cursor and runs a coroutine that allows skipping
 * after half a second and closes the screen itself ten seconds later; on_hide loads build scene
 * index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DisclaimerManager: MonoBehaviour
{
    /// <summary>
    /// Kept so exit_process can stop the timer; it is set to null once stopped.
    /// </summary>
    private IEnumerator disclaimer_en;
    private Animator anim;
    private bool could_skip;
    private bool skipped;
    // Start is called before the first frame update
    private void Start()
    {
        anim = GetComponent<Animator>();
        disclaimer_en = process();
        StartCoroutine(disclaimer_en);
        Cursor.visible = false;
    }

    IEnumerator process()
    {
        yield return new WaitForSeconds(0.5f);
        could_skip = true;
        yield return new WaitForSeconds(10f);
        // Reached only when the player has not skipped first.
        exit_process();
    }

    public void on_hide()
    {
        SceneManager.LoadScene(1);
    }

    public void exit_process()
    {
        // The show flag is cleared before the null check, so a second call still sets it false.
        anim.SetBool("show", false); 

        if (disclaimer_en == null)
        {
            return;
        }

        StopCoroutine(disclaimer_en);
        disclaimer_en = null;
    }

    // Update is called once per frame
    public void Update()
    {
        // A left click or the HighlightObjects button skips the disclaimer, but only after the
        // first 0.5 s and only once.
        if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("HighlightObjects"))
        {
            if (could_skip && !skipped) 
            { 
                exit_process();
                skipped = true;
            }
        }
    }
}
