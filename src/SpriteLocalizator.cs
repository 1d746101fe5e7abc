/*
 * Swaps the SpriteRenderer between the Russian and English sprite at start and on every
 * change_lang event.
 */
using UnityEngine;

public class SpriteLocalizator: MonoBehaviour {

	public Sprite rus;
	public Sprite eng;
	SpriteRenderer renderer_;

	// Use this for initialization
	void Start () {
		renderer_ = GetComponent<SpriteRenderer> ();
		EventManager.StartListening ("change_lang", translate);
		translate ();
	}


	void translate() {
		if (Localization.isRus ()) {
			renderer_.sprite = rus;
		} else {
			renderer_.sprite = eng;
		}
	}



}
