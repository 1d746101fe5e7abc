/*
 * Holds and displays one replica: its text is split at construction into pieces of roughly 400
 * characters, each tagged with a speaker id, and show_next shows one piece per call. Each piece is
 * typed out character by character by a coroutine that runs on the manager, and show_full_text can
 * cut it short. After the last piece it claims the replica's reward and then either lists the
 * passing choices as buttons or follows the single passing choice, a random link or the fixed
 * link. A separate list, filled by devide_into_sentences_last_replica, pages the player's chosen
 * line through show_last_replica. clear destroys the text and choice objects it created.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Completed;

public class DialogPart2 {

	/// <summary>
	/// Key 1 colours hero lines and unvisited choices, key 2 the companion's lines, and key 32
	/// choices already visited.
	/// </summary>
	public Dictionary<int, Color32> text_color = new Dictionary<int, Color32> {
		{1, new Color32(202, 202, 202, 255)},
		{2, new Color32(202, 202, 202, 255)},
		{3, new Color32(202, 202, 202, 255)},
		{4, new Color32(202, 202, 202, 255)},
		{5, new Color32(202, 202, 202, 255)},
		{123, new Color32(202, 202, 202, 255)},
		{32, new Color32(52, 52, 52, 255)},
	};

	public string text;
	public Color color;
	private float speed_mult = 2;

	public List<GameObject> choices = new List<GameObject>();
	public List<GameObject> texts = new List<GameObject>();
	public List<DialogSmallPart> parts = new List<DialogSmallPart>();
	public List<string> last_replica = new List<string>();

	private TextMeshProUGUI text_gui;

	/// <summary>
	/// Index into choices of the highlighted item; moveUp and moveDown wrap it around both ends.
	/// </summary>
	public int selectedId;
	private bool need_stop = false;
	private bool forced_skip = false;
	private bool self_deactivate = false;
	private int cur_id = 0;

	public bool have_choices = false;
	/// <summary>
	/// Set once the choices are listed; show_next then does nothing until the manager replaces this
	/// part.
	/// </summary>
	public bool need_make_choice = false;

	public int current_part_id = 0;
	public int last_replica_id = 0;
	public string last_text;

	DialogManager2 manager;
	DialogState state;
	Replica replica;
	Choice prev_choice;
	GameObject char_text;
	GameObject text_container;

	public void moveUp() {
		if (choices.Count==0){
			return;
		}
		// Past the last item the index wraps to 0; for example with 3 choices, 2 goes to 0.
		selectedId++;
		if (selectedId>choices.Count-1){
			selectedId = 0;
		}
		selectId();
	}

	public bool have_many_choices(){
		int count=0;
		// Counts only choices whose condition passes, and a null list counts as none. With one
		// passing choice the constructor and show_next follow it directly instead of listing
		// buttons.
		foreach (Choice choice in replica.choices ?? Enumerable.Empty<Choice>()) {
			if (Condition.Test(choice.condition, choice.comparator)){
				count ++;
			}
		}
		return count>1;
	}

	public Choice select_single_choice(){
		// Returns the first passing choice in list order, or null.
		foreach (Choice choice in replica.choices ?? Enumerable.Empty<Choice>()) {
			if (Condition.Test(choice.condition, choice.comparator)){
				return choice;
			}
		}
		return null;
	}

	public void moveDown() {
		if (choices.Count==0){
			return;
		}
		selectedId--;
		if (selectedId<0){
			selectedId = choices.Count-1;
		}
		selectId();
	}

	public void selectId() {
		foreach (GameObject choice in choices) {
			GameObject text_back = choice.transform.Find("TextMeshPro").gameObject;
		}

		GameObject text = choices[selectedId].transform.Find("TextMeshPro").gameObject;
	}

	public GameObject getSelectedItem(){
		if (choices.Count==0){
			return null;
		}
		// This is the selected choice's text child, which scroll_to_selected measures.
		return choices[selectedId].transform.Find("TextMeshPro").gameObject;
	}

	public void selectChoice(){
		// Acts as a click on the button, which runs the listener added in show_next.
		Button button = choices[selectedId].transform.Find("TextMeshPro").gameObject.GetComponent<Button>();
		button.onClick.Invoke();
	}

	/// <summary>
	/// Queues pieces in speaking order. First comes the previous choice's text, but only when it is
	/// over 100 characters, since such choices show only short_text on their button. Next comes the
	/// replica text as speaker 2, and then, when at most one choice passes, that choice's text as
	/// speaker 1.
	/// </summary>
	public DialogPart2(DialogManager2 manager, Replica replica, Choice prev_choice=null) {
		this.manager = manager;
		this.replica = replica;
		this.prev_choice = prev_choice;
		if (prev_choice!=null) {
			if (prev_choice.text.Length>100) {
				devide_into_sentences(Localization.tr(prev_choice.text), 0);
			}
		}
		if (replica.text!=null) {
			devide_into_sentences(Localization.tr(replica.text), 2);
		}
		if (have_many_choices()){
			have_choices = true;
		}else{
			have_choices = false;
			Choice choice = select_single_choice();
			if (choice!=null) {
				devide_into_sentences(Localization.tr(choice.text), 1);
			}
		}
	}

	public void devide_into_sentences_last_replica(string text) {
		string input = text;
		// Each match is a run of characters without . ! ? … ) or , that ends with one of them or,
		// failing that, at the final character.
		string pattern = @"[^\.\!\?\…\)\,]*(?:[\.\!\?\…\)\,]|.$)";

		MatchCollection matches = Regex.Matches(input, pattern);
		string results = "";
		int max_length = 400;

		foreach (Match match in Regex.Matches(input, pattern))
		{
			if (match.Success)
			{
				// A match is appended while the total stays under 400; otherwise the gathered text
				// is stored and the match starts the next piece. For example, sentences of 250 and
				// 200 characters make 450, which is not under 400, so they become two pieces.
				if (results.Length + match.Length < max_length) {
					results += match;
				}else{
					last_replica.Add(results.Trim());
					results = match.ToString();
				}
			}
		}

		if (results.Length>0) {
			last_replica.Add(results.Trim());
		}
		// Only empty text yields no matches, so it is added as it is.
		if (Regex.Matches(input, pattern).Count==0) {
			last_replica.Add(input);
		}
	}

	/// <summary>
	/// Splits text the same way as for the last replica but with a 409-character limit, and adds
	/// the pieces to parts tagged with id. show_next uses that id as the speaker and process uses
	/// it for the sound.
	/// </summary>
	public void devide_into_sentences(string text, int id) {
		string input = text;
		// The last character of the text also ends a match, so text ending without punctuation
		// still produces a last match and is not lost.
		string pattern = @"[^\.\!\?\…\),]*(?:[\.\!\?\…\),]|.$)";

		MatchCollection matches = Regex.Matches(input, pattern);
		string results = "";
		int max_length = 409;

		foreach (Match match in Regex.Matches(input, pattern))
		{
			if (match.Success)
			{
				if (results.Length + match.Length < max_length) {
					results += match;
				}else{
					parts.Add(new DialogSmallPart(results.Trim(), id));
					results = match.ToString();
				}
			}
		}

		if (results.Length>0) {
			parts.Add(new DialogSmallPart(results.Trim(), id));
		}
		if (Regex.Matches(input, pattern).Count==0) {
			parts.Add(new DialogSmallPart(input, id));
		}
	}

	/// <summary>
	/// Runs the same split into a local list with a 400-character limit and only returns the piece
	/// count, leaving parts unchanged.
	/// </summary>
	public int devide_into_sentences_test(string text) {
		string input = text;
		string pattern = @"[^\.\!\?\…\)\,]*(?:[\.\!\?\…\)\,]|.$)";

		MatchCollection matches = Regex.Matches(input, pattern);
		string results = "";
		List<DialogSmallPart> parts = new List<DialogSmallPart>();

		int max_length = 400;

		foreach (Match match in Regex.Matches(input, pattern))
		{
			if (match.Success)
			{
				if (results.Length + match.Length < max_length) {
					results += match;
				}else{
					parts.Add(new DialogSmallPart(results.Trim(), 0));
					results = match.ToString();
				}
			}
		}

		if (results.Length>0) {
			parts.Add(new DialogSmallPart(results.Trim(), 0));
		}
		if (Regex.Matches(input, pattern).Count==0) {
			parts.Add(new DialogSmallPart(input, 0));
		}
		return parts.Count;
	}

	/// <summary>
	/// Shows the next stored piece of the chosen line at once, in the hero colour on the left, with
	/// no typing. Once every piece has been shown, it asks the manager to finish the dialog.
	/// </summary>
	public void show_last_replica() {

		Color sel_color = text_color[1];

	    GameObject example = manager.text_example;
		Transform parent = example.transform.parent;
		manager.clear();
		if (last_replica_id < last_replica.Count) {
			string text = last_replica[last_replica_id];
			string name = Localization.tr("Потата");
			manager.anim.SetBool("left", true);
			text_container = GameObject.Instantiate(example);
			char_text = text_container.transform.Find("TextMeshPro").gameObject;
			char_text.GetComponent<TextMeshProUGUI>().text = text;
			char_text.GetComponent<TextMeshProUGUI>().color = sel_color;
			text_container.SetActive(true);
			text_container.transform.SetParent(parent);
			texts.Add(text_container);
			text_container.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
			last_replica_id++;
		}else{
			manager.finish();
		}
	}

	public void show_next() {
		if (need_make_choice){
			return;
		}
		Color text_color;
	    GameObject example = manager.text_example;
		Transform parent = example.transform.parent;
		int choice_num = 1;
		GameObject choice_object = manager.choice_example;
		// The previous piece and choices are destroyed, so only one piece is on screen at a time.
		manager.clear();

	    if (replica.sprite!=null && replica.sprite!="") {
			manager.setCompanionSprite(replica.sprite);
		}

		if (current_part_id < parts.Count) {
			DialogSmallPart part = parts[current_part_id];

			// Ids 0 and 1 are the hero's words and go on the left, and any other id goes on the
			// right. For id 1 the hero portrait also switches to the replica's hero_sprite.
			if (part.id == 0 || part.id == 1) {
				manager.anim.SetBool("left", true);
				text_color = this.text_color[1];
				if (part.id == 1){
					if (replica.hero_sprite!=null && replica.hero_sprite!=""){
						manager.setCharSprite(replica.hero_sprite);
					}
				}

			}else{
				text_color = this.text_color[2];
				manager.anim.SetBool("left", false);
			}
			text_container = GameObject.Instantiate(example);
			char_text = text_container.transform.Find("TextMeshPro").gameObject;
			text_gui = char_text.GetComponent<TextMeshProUGUI>();

			// The coroutine is stored on the manager before it starts so a click can stop it, and
			// last_text keeps the full text for show_full_text.
			manager.process_en = process(part.text, part.id);
			last_text = part.text;
			manager.StartCoroutine(manager.process_en);

			text_gui.color = text_color;
			text_container.SetActive(true);
			text_container.transform.SetParent(parent);
			texts.Add(text_container);
			text_container.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
			current_part_id ++;

		}else{
			// Every piece has been shown, so the replica's reward and companion scale are applied
			// here, before choices or links.
			if (replica.reward!=null){
				Reward.Claim(replica.reward);
			}
			if (replica.scale!=null){
				float[] scale = replica.scale;
				manager.companion_sprite_object.GetComponent<RectTransform>().localScale = new Vector3(scale[0], scale[1], scale[2]);
			}
			if (have_choices) {
				foreach (Choice choice in replica.choices ?? Enumerable.Empty<Choice>()) {
					if (Condition.Test(choice.condition, choice.comparator)){
						GameObject item = GameObject.Instantiate(choice_object);
						GameObject choice_item = item.transform.Find("TextMeshPro").gameObject;
						// Choices over 100 characters show short_text on the button, and the full
						// text is spoken once chosen. The visited key comes from the hash of the
						// untranslated text.
						string text = choice.text.Length>100 ? choice.short_text : choice.text;
						string visited_key = String.Concat("d_link_",choice.text.GetHashCode());
						TextMeshProUGUI choice_gui = choice_item.GetComponent<TextMeshProUGUI>();
						choice_gui.text = string.Format("{0}. {1}", choice_num, Localization.tr(text));
						choice_gui.color = Storage.Instance.isSet(visited_key) ? this.text_color[32] : this.text_color[1];

						item.SetActive(true);
						item.transform.SetParent(parent);
						// The listener captures this loop's choice and visited_key, so each button
						// selects its own choice and marks it visited.
						choice_item.GetComponent<Button>().onClick.AddListener(() => {manager.selectReplica(choice, false); new Reward("counters", visited_key, 1f).Claim();});

						RectTransform textTransform = item.gameObject.GetComponent<RectTransform>();
						textTransform.localScale = Vector3.one;
						choice_gui.ForceMeshUpdate();
						Vector2 textSize = choice_gui.GetRenderedValues(true);
						// The choice is sized to its rendered text plus one unit on each axis.
						textTransform.sizeDelta = textSize + Vector2.one;
						choices.Add(item);
						choice_num ++;
					}
				}
				selectId();
				need_make_choice = true;
				// The close button appears only when two or more choices are listed.
				if (choices.Count>1){
					manager.close_button.SetActive(true);
				}
				manager.anim.SetBool("left", true);
			}else{
				Choice choice = select_single_choice();
				if (choice==null) {
					float link = replica.link;
					// With random links, rand_num is advanced before use and wraps, so picks cycle
					// and the fixed link is ignored. For example with 3 links, rand_num 2 becomes
					// 3, wraps to 0 and picks random_link[0]; starting from 0, the first pick is
					// index 1.
					if (replica.random_link!=null && replica.random_link.Length>0) {
						manager.rand_num++;
						if (manager.rand_num >= replica.random_link.Length) {
							manager.rand_num = 0;
						}
						link = replica.random_link[manager.rand_num];
					}
					manager.selectReplica(link);
				}else{
					// A lone passing choice is followed at once; passing true stops its text being
					// replayed at the start of the next replica.
					manager.selectReplica(choice, true);
				}
			}
		}
	}

	public void skip_next(){
	}

	/// <summary>
	/// Reveals visible characters one at a time: the shown prefix keeps its markup and the rest is
	/// wrapped in a fully transparent colour tag, so the layout does not shift. Characters between
	/// &lt; and &gt; advance the position without an update or pause, so tags never appear
	/// half-typed.
	/// </summary>
	IEnumerator process(string text, int char_id) {
		text_gui.text = "";
		char last_char = '8';
		int shown_length = 0;
		bool skip = false;
		foreach (char letter in text.ToCharArray()) {
			if (letter == '<'){
				skip = true;
			}
			if (letter == '>'){
				skip = false;
			}
			shown_length += 1;
			if (!skip){
				var text_new = new System.Text.StringBuilder();
				text_new.Append(text.Substring(0, shown_length));
				text_new.Append("<color=#00000000>");
				// Colour tags in the hidden tail are removed so they cannot override the
				// transparent colour.
				text_new.Append(Regex.Replace(text.Substring(shown_length), "<#\\w+>|<\\/color>", ""));
				text_new.Append("</color>");
				text_gui.text = text_new.ToString();
				// Pauses are 0.075 s after a comma, 0.15 s for a space after . ! or ?, and
				// otherwise 0.0175 s with a speech sound for this speaker; speed_mult 2 halves
				// each base delay.
				if (letter==','){
					yield return new WaitForSeconds(.15f/speed_mult);
				}else if((letter==' ' && last_char=='.')||(letter==' ' && last_char=='!')||(letter==' ' && last_char=='?')){
					yield return new WaitForSeconds(.3f/speed_mult);;
				}else{
					SoundManager.Instance.play_message((talk_ton)char_id);
					yield return new WaitForSeconds(.035f/speed_mult);
				}
				last_char = letter;
			}
		}
		// Clearing process_en tells the manager typing has ended, so the next click advances.
		manager.process_en = null;
	}

	/// <summary>
	/// Does nothing once typing has ended; otherwise it stops the coroutine and shows the whole
	/// piece.
	/// </summary>
	public void show_full_text() {
		if (manager.process_en != null) {
			manager.StopCoroutine(manager.process_en);
			manager.process_en = null;
			text_gui.text = last_text;
		}
	}

	public void clear(FuncG destroy) {
		// Removes each button's listeners, passes each object to destroy, then empties both lists
		// so later calls do not reach destroyed objects.
		foreach (GameObject choice in choices) {
			Button button = choice.transform.Find("TextMeshPro").gameObject.GetComponent<Button>();
			if (button!=null) {
				button.onClick.RemoveAllListeners();
			}
			destroy(choice);
		}
		foreach (GameObject content in texts) {
			Button button = content.transform.Find("TextMeshPro").gameObject.GetComponent<Button>();
			if (button!=null) {
				button.onClick.RemoveAllListeners();
			}
			destroy(content);
		}
		choices.Clear();
		texts.Clear();
	}

}
