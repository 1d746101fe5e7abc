/*
 * Runs the on-screen dialog: it loads a dialog from a text asset, sets the two portraits and steps
 * through replicas, each built and displayed by a DialogPart2. startDialogByName stores the finish
 * callback and opens the panel, while the first replica is shown by onDialogOpenEvent, which also
 * turns on click handling. Each click either completes the text still being typed (while
 * process_en is set) or advances to the next piece, and choice buttons route back through
 * selectReplica. A replica id equal to exit_code, or the end of the chosen line's pieces, closes
 * the dialog, runs onFinish and, for cutscene dialogs, reports the cutscene step as finished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Completed;

public class DialogManager2 : Singleton<DialogManager2> {
	private DialogPart2 dialogPart;
    public GameObject text_example;
    public GameObject content;
    public GameObject choice_example;
    public GameObject close_button;
    public ScrollRect scrollRect;
	public GameObject char_sprite_object;
	public GameObject companion_sprite_object;
    public Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    Image char_image;
    Image companion_image;
	RectTransform char_rect;
	RectTransform companion_rect;
    public RectTransform content_rect_transform;

    public GameObject right_part;
    public TextMeshProUGUI sec_char_text;
    public GameObject continue_obj;

    public Completed.Dialog dialog;

    private string last_dialog_name = "";
    /// <summary>
    /// Position in a replica's random_link array, advanced and wrapped by DialogPart2; it is kept
    /// here, so it is not reset when the replica changes.
    /// </summary>
    public int rand_num;
    public Animator anim;
    public bool isOpen;
    /// <summary>
    /// True while the player's chosen line is being paged out; show_next then steps through those
    /// pieces instead of the current replica.
    /// </summary>
    bool last_replica;
    /// <summary>
    /// showReplica closes the dialog instead of loading a replica when the id equals this; as an
    /// unset int it holds 0.
    /// </summary>
    int exit_code;
    string last_input_up;
    string last_input_down;
    /// <summary>
    /// Typing coroutine of the current text piece; non-null means text is still being revealed, and
    /// it is set back to null when typing ends or is skipped.
    /// </summary>
    public IEnumerator process_en;
    public bool forced_skip;
	public void ClickDetected() {}

	public void setCharSprite(string img_name){
	    Sprite sprite = Singleton<DialogImagesStorage>.Instance.find(img_name);
	    char_image.sprite = sprite;
		// The portrait is resized to the sprite's own pixel size so it is shown unscaled.
		char_rect.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
	}

	public void setCompanionSprite(string img_name){
	    Sprite sprite = Singleton<DialogImagesStorage>.Instance.find(img_name);
	    companion_image.sprite = sprite;
		companion_rect.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
	}    

	public void loadDialog(TextAsset dialog_text) {
        dialog = DialogConf.Instance.getDialogByName(dialog_text);

        // The literal string "null" in the dialog data marks a dialog without a companion, which
        // hides the right-hand portrait area.
        if (dialog.character.sprite != "null"){
            right_part.SetActive(true);
			setCompanionSprite(get_start_sprite_path());
		}else{
            right_part.SetActive(false);
        }
        setCharSprite(dialog.char_img);
        var position = dialog.character.position;
        var scale = dialog.character.scale;
		// Scale is read as three elements, used as x, y and z.
		companion_sprite_object.GetComponent<RectTransform>().localScale = new Vector3(scale[0], scale[1], scale[2]);
        if (sec_char_text!=null){
            sec_char_text.fontSize = dialog.character.font_size;
        }
	}

	void Start () {
		companion_image = companion_sprite_object.GetComponent<Image>();
		char_image = char_sprite_object.GetComponent<Image>(); 
		char_rect = char_sprite_object.GetComponent<RectTransform>();
		companion_rect = companion_sprite_object.GetComponent<RectTransform>();
        anim = GetComponent<Animator>();
        if (anim!=null){
		    // The Animator starts off and is only enabled by setOpen(true).
		    anim.enabled = false;
        }
        
		if (content!=null){
			content.SetActive(false);
		}
	}
    bool active;

	public void MakeUpdate() {
		// Input is ignored while the settings menu is active.
		if (Singleton<SettingsMenuManager>.Instance.active){ 
			return;
		}
		HandleInput();
	}

    public void set_active_hero(){
    }
    
    public void scroll_to_selected()
    {
        GameObject go = dialogPart.getSelectedItem();
        if (go==null){
            return;
        }

        // The offset is the selected choice's vertical distance from the content origin in
        // scroll-view space. Below -300 the content is moved so the item sits 285 units in from
        // the top; for example an offset of -500 gives an anchored y of 215. Otherwise the content
        // snaps back to 0.
        var uiElementPosition = scrollRect.transform.InverseTransformPoint(content_rect_transform.position);
        var elementPositionInScroll = scrollRect.transform.InverseTransformPoint(go.transform.position);
        var offset = elementPositionInScroll.y - uiElementPosition.y;
        if (offset < -300) {
            content_rect_transform.anchoredPosition = new Vector2(uiElementPosition.x, -(offset+285));
        }else{
            content_rect_transform.anchoredPosition = new Vector2(uiElementPosition.x, 0);

        }

        // Layout is applied at once, so position reads later in the same frame see the move.
        Canvas.ForceUpdateCanvases ();
    }

    public bool IsPointerOverUIObject()
    {
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerEventData, results);
        bool status = false;
        foreach (RaycastResult result in results)
        {

            // Only hits on an object carrying a Button count; other UI under the pointer does not.
            if (result.gameObject.GetComponent<Button>())
            {
                status = true;
                break;
            }
        }
        return status;
    }


	public void HandleInput()
	{
		if (Input.GetMouseButtonDown(0) && active)
		{
			// A click while text is typing shows it in full; the next click advances.
			if (process_en != null){
				finish_last_replica();
			}else{
				show_next();
			}
		}
	}

    public void setOpen(bool isOpen) {
        if (isOpen){
            anim.enabled = true;
            content.SetActive(true);
	        anim.SetBool("isOpen", true);
        }else{
            anim.SetBool("isOpen", false);
            // Animator and content stay on for 0.7 seconds so the closing animation can play, and
            // stay on if a dialog opens again meanwhile.
            Singleton<Utils>.Instance.setTimeOut(()=>{
                if (this.isOpen) return;
                anim.enabled = false;
                content.SetActive(false);
            }, .7f);
        }
        this.isOpen = isOpen;
    }

	public void startDialogByName(TextAsset dialog_text, Const.func onFinish = null, bool cutscene_dialog = false) {
		this.onFinish = onFinish;
		this.cutscene_dialog = cutscene_dialog;
		// Sets the cursor for the UI area; close clears it with the same priority.
		CustomCursor.Instance.setCursorLkm(cursor_priorities.ui_area);
		startDialog(dialog_text);
	}

	public void startDialog(TextAsset dialog_text) {
		// Only opens the panel and loads data; the first replica is shown by onDialogOpenEvent,
		// not here.
		setOpen(true);
		loadDialog(dialog_text);
	}

	public void clear() {
        if (dialogPart != null){
            // Unity's Destroy is passed in so the part can delete the objects it created.
            dialogPart.clear(Destroy);
        }
	}

	public void close()
	{
		// Clicks are ignored from here until onDialogOpenEvent sets active again.
		active = false;
		clear();
		setOpen(false);
		close_button.SetActive(false);
		CustomCursor.Instance.clearCursor(cursor_priorities.ui_area);
		// Marks the running action as finished, then runs the caller's onFinish, then notifies the
		// cutscene if this dialog belongs to one.
		ActionsManager.Instance.actionFinished();
		if (onFinish!=null){
			onFinish();
		}
		if (cutscene_dialog){
			EventManager.TriggerEvent("cutscene_step_finished");
		}
	}

	public void finish_last_replica(){
		dialogPart.show_full_text();
	}

	public void show_next() {
		if (last_replica){
			dialogPart.show_last_replica();
		}else{
			dialogPart.show_next();
		}
	}

	IEnumerator ScrollToTop() {
        // Waits for the end of the frame so the layout is rebuilt before the view is reset to the
        // top (1 is the top).
        yield return new WaitForEndOfFrame();
        scrollRect.gameObject.SetActive(true);
        scrollRect.verticalNormalizedPosition = 1f;
	}

    Const.func onFinish = null;
    public bool cutscene_dialog = false;

    /// <summary>
    /// Applies a chosen answer: it sets the hero portrait from the choice, claims its reward, then
    /// either pages out the full spoken text or goes to the linked replica. A choice with link 0
    /// whose translated text differs from short_text is spoken as a final line, after which the
    /// dialog finishes. no_prev_choice drops the choice, so it is not replayed at the start of the
    /// next replica.
    /// </summary>
    public void selectReplica(Choice choice, bool no_prev_choice = false){
		close_button.SetActive(false);
        if (choice.hero_sprite!=null && choice.hero_sprite!=""){
            setCharSprite(choice.hero_sprite);
        }
        Reward.Claim(choice.reward);
        float link = choice.link;
        choice = no_prev_choice? null : choice;
        if (choice!=null && link==0 && Localization.tr(choice.text) != choice.short_text){
            last_replica = true;
            dialogPart.devide_into_sentences_last_replica(choice.text);
            dialogPart.show_last_replica();
        }else{
            showReplica(link, choice);
        }
    }

    public void finish(){
        last_replica = false;
        close();
    }

    public void selectReplica(float link = 0){
        showReplica(link);
    }

    public float get_start_replica(){
        // Starts at replica 1, and each starter whose condition passes overrides it, so the last
        // passing starter wins; for example starters with ids 3 and 5 that both pass give 5. A
        // null list leaves 1.
        float res = 1;
        foreach (ReplicaStarters replicaStarters in dialog.replicaStarters ?? Enumerable.Empty<ReplicaStarters>()) {
            if (Condition.Test(replicaStarters.condition, "")){
                res = replicaStarters.id;
            }
        }
        return res;
    }

    public string get_start_sprite_path(){
        // Uses the same last-passing-wins rule as get_start_replica, starting from the character's
        // default sprite.
        string path = dialog.character.sprite;
        foreach (SpriteConditions cond in dialog.sprite_conditions ?? Enumerable.Empty<SpriteConditions>()) {
			if (Condition.Test(cond.condition, "")){
			    path = cond.sprite;
            }
        }
        return path;
    }

    public void onDialogOpenEvent(){
		showReplica(get_start_replica());
        scrollRect.verticalNormalizedPosition = 1f;
	    active = true;
    }
    public void showReplica(float id = 1, Choice prev_choice = null) {
        // This check runs before the isOpen check, so an exit link closes the dialog even after it
        // has closed.
        if (id==exit_code){
            close();
            return;
        }
        // The old part's objects are destroyed first; if the panel has closed meanwhile, nothing
        // new is built.
        clear();
        if (!isOpen){
            return;
        }
        Replica current_replica = dialog.getReplica(id);
        // The new part shows its first piece at once through show_next, with the view reset to the
        // top.
        dialogPart = new DialogPart2(this, current_replica, prev_choice);
		scrollRect.verticalNormalizedPosition = 1f;
		show_next();
    }
}
