/*
 * Clickable countdown target for EyeFightManager. init sets its id and time. Update counts down
 * and fills img, and half a second after the time runs out it plays the fail trigger and stops. A
 * click before that reports the id to the manager and plays the finish trigger.
 */
using UnityEngine;
using System;

public class Target : MonoBehaviour
{
    public float time_to_click = 2f;
    private float cur_time;
    private Animator anim;
    private bool clicable = true;
    public UnityEngine.UI.Image img;
    public GameObject arrows;

    private Guid id;
    private bool active;
    private EyeFightManager manager;
    private CustomCursor cursor;

    public void show_arrows(){
        anim.SetBool("show_arrows", true);
    }

    public void init(Guid id, float time){
        anim = GetComponent<Animator>();
        this.id = id;
        cur_time = time;
        this.time_to_click = time;
    }

    private void Start()
    {
        cursor = Singleton<CustomCursor>.Instance;
        anim = GetComponent<Animator>();
        manager = Singleton<EyeFightManager>.Instance;
        active = true;
    }

    public void onShow(){
    }

    public void onPointerEnter(){
        cursor.setCursorPointer(cursor_priorities.ui_area);
    }

    public void onPointerExit(){
        cursor.clearCursor(cursor_priorities.ui_area);
    }

    public void on_click()
    {
        if(!clicable){
            return;
        }
        manager.onTargetClick(id);
        active = false;
        anim.SetTrigger("finish");
    }

    // Update is called once per frame
    void Update()
    {
        if (!active){
            return;
        }
        cur_time -= Time.deltaTime;
        // Clamp returns exactly -0.5 at the bound, so the equality test below can fire. With time
        // 2 the fill reaches 1 at zero and stays full for the last 0.5 s.
        cur_time = Mathf.Clamp(cur_time, -0.5f, time_to_click);
        if (cur_time == -0.5f){
            onFail();
        }
        img.fillAmount =(this.time_to_click-cur_time)/time_to_click;
    }

    void onFail(){
        active = false;
        clicable = false;
        anim.SetTrigger("fail");
    }

    public void onEnd(){
        gameObject.SetActive(false);
    }

}
