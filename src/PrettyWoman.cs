/*
 * Animation and sound hooks for a character: lip movement, footsteps, sorting order changes and a
 * horizontal flip. Start caches the AudioSource, MeshRenderer and Animator that the other methods
 * use, so they must not run before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrettyWoman : MonoBehaviour, Ilipsing
{
    [SerializeField] private string[] lipsing_names = new[] { "lipsing_1", "lipsing_2" };
    private MeshRenderer render;
    AudioSource source;
    public AudioClip[] step_sound;
    public void step()
    {
        SoundManager.Instance.play_source_clips(source, step_sound, true, 0.95f, 1.05f, 0f);
    }

    IEnumerator lipsing_en;
    public void start_lipsing()
    {
        if (lipsing_en != null)
            StopCoroutine(lipsing_en);
        lipsing_en = lipsing_process();
        // Keeps the enumerator so stop_lipsing can stop this exact coroutine; calling start twice
        // stops the first run above.
        StartCoroutine(lipsing_en);
    }

    public void stop_lipsing()
    {
        // Resets layer 1 to the first lip state so the mouth does not stay on whichever state the
        // loop last showed.
        anim.Play(lipsing_names[0], 1);
        if (lipsing_en != null)
            StopCoroutine(lipsing_en);
    }


    private IEnumerator lipsing_process()
    {
        // id flips before each play, so the first state shown is lipsing_names[1], alternating
        // with index 0 every 0.1 seconds on animator layer 1.
        int id = 0;
        
        while (true)
        {
            if (id == 0)
                id = 1;
            else
                id = 0;
            anim.Play(lipsing_names[id], 1);
            yield return new WaitForSeconds(0.1f);
        }
    }
    Animator anim;
    public void Start()
    {
        source = gameObject.GetComponent<AudioSource>();
        render = gameObject.GetComponent<MeshRenderer>();
        anim = GetComponent<Animator>();
    }
    private void onKickEnd()
    {
        EventManager.TriggerEvent("cutscene_step_finished");
    }

    public UnityEngine.Events.UnityEvent evasion_event;
    public void start_evasion()
    {
        evasion_event?.Invoke();
        
        // down_sort subtracts the same 110, so one call of each returns the renderer to its
        // starting order.
        render.sortingOrder += 110; 
    }
   
    public void up_sort()
    {
        
    }
    public void down_sort()
    {
      
        render.sortingOrder -= 110; 
    }

    public void Flip()
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
    }
}
