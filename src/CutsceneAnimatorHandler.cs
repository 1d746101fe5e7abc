/*
 * Drives the cutscene Animator from global events. The camera:hide and death events fire matching
 * animator triggers, and onHide and SetTrigger report back by raising camera:hided and
 * cutscene_step_finished. After every scene load the Animator is fetched again and re-enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutsceneAnimatorHandler:MonoBehaviour
{
    private Animator anim;
    private void Start()
    {
        anim = GetComponent<Animator>();
        EventManager.StartListening("camera:hide", hide);
        EventManager.StartListening("death", death);
    }

    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// Runs for each scene load while this component is enabled, so the animator is running again
    /// after a load.
    /// </summary>
    public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        anim = GetComponent<Animator>();
        anim.enabled = true;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public void hide()
    {
        anim.SetTrigger("hide");
    }

    public void death()
    {
        anim.SetTrigger("death");
    }

    
    public void onHide()
    {
        EventManager.TriggerEvent("camera:hided");
    }


    /// <summary>
    /// Fires the trigger and at once reports the step finished, so a listening cutscene manager
    /// moves to its next event without waiting for the animation.
    /// </summary>
    public void SetTrigger(string name)
    {
        anim.SetTrigger(name);
        EventManager.TriggerEvent("cutscene_step_finished");
    }
}
