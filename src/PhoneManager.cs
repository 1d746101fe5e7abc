/*
 * Drives an in-game phone whose screens are the objects listed in objLayers. Start caches the
 * cursor and animator and links each screen to the IPhoneLayer on its parent, so selectLayer can
 * notify that screen. open shows the phone on the number list, and the list, keypad and calling
 * screens then switch through selectLayer. close hides the phone and, unless it was forced, tells
 * ActionsManager that the action finished. PhoneNumber binds one list entry to a cloned button.
 */
using System.Linq;
using UnityEngine;

public class PhoneManager : Singleton<PhoneManager>
{
    void Start()
    {
        cursor = Singleton<CustomCursor>.Instance;
        anim = GetComponent<Animator>();
        init();
    }

    public void MakeUpdate()
    {

    }

    public void open(){
        cursor.setCursorPointer(cursor_priorities.ui_area, false);
        anim.SetBool("show", true);
        active = true;
        selectLayer(PhoneLayer.select_number);
    }

    public void force_deactivate(){
        close(false);
    }

    /// <summary>
    /// force_deactivate passes false, so closing from outside does not report the action as
    /// finished.
    /// </summary>
    public void close(bool finished = true){
        cursor.clearCursor(cursor_priorities.ui_area);
        anim.SetBool("show", false);
        if (finished){
            Singleton<ActionsManager>.Instance.actionFinished();
        }
    }

    public void call_to_number(PhoneNumber phoneNumber){
        selectLayer(PhoneLayer.calling);
        Singleton<PhoneCallNumber>.Instance.init(phoneNumber);
    }


    public void type_number(){
        selectLayer(PhoneLayer.type_number);
        Singleton<PhoneTypeNumber>.Instance.init();
    }

    public void call_to_number(string number){
        selectLayer(PhoneLayer.calling);
        Singleton<PhoneCallNumber>.Instance.init(number);
    }

    /// <summary>
    /// Uses the first entry whose layer matches, and a layer with no entry leaves the current
    /// screen unchanged. The previous screen is hidden before the new one is shown and notified.
    /// </summary>
    public void selectLayer(PhoneLayer layer)
    {
        var objectLayer = objLayers.Where(item => item.layer == layer).FirstOrDefault();

        if (objectLayer == null)
            return;

        lastObject?.SetActive(false);
        lastObject = objectLayer.obj;
        objectLayer.obj.SetActive(true);
        objectLayer.phone_script?.onActivate();

        current_layer = layer;
    }

    /// <summary>
    /// phone_script stays null for a screen whose parent has no IPhoneLayer, and selectLayer then
    /// skips onActivate.
    /// </summary>
    private void init(){
        foreach (var layer in objLayers){
            layer.phone_script = layer.obj.transform.parent.GetComponent<IPhoneLayer>();
        }
    }

    public GameObject phone_obj;
    public PhoneLayerObj[] objLayers;
    private PhoneLayer current_layer;
    private GameObject lastObject;
    private CustomCursor cursor;
    private Animator anim;
    private bool active;
}

[System.Serializable]
public class PhoneNumber{
    public PhoneNumber(){}
    public string name;
    public string number;
    public CommonAction action;
    public Condition[] condition;
    [HideInInspector]
    public GameObject obj;
    public bool active;
    TMPro.TextMeshProUGUI text;
    UnityEngine.UI.Button button;

    public void init(GameObject obj, PhoneSelectNumber manager){
        this.obj = obj;
        button = obj.GetComponent<UnityEngine.UI.Button>();
        text = obj.GetComponentInChildren<TMPro.TextMeshProUGUI>();

        text.text = this.name;
        button.onClick.AddListener(() => manager.onClick(this));
    }

    public void set_colors(Color normal, Color other){
        // button.colors is a struct copy, so the edited block must be assigned back for the button
        // to change.
        var colors = button.colors;
        colors.normalColor = normal;
        colors.highlightedColor = other;
        colors.pressedColor = other;
        colors.selectedColor = other;
        button.colors = colors;
    }
}
