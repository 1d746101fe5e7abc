/*
 * Each frame outside a 0.3 dead zone, adds the horizontal UI axis times speed to slider; full tilt
 * with speed 0.1 adds 0.1 per frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;



public class SettingsSliderMusic : MonoBehaviour {
    public Slider slider;
    public float speed = 0.1f;

    void Update() { HandleInput(); }

	public void HandleInput()
	{		 
        float moveHorizontal = InputManagerC.GetAxisRaw(Axis.ui_horizontal);

		if (Mathf.Abs(moveHorizontal) > 0.3f) {
			slider.value = slider.value + moveHorizontal * speed;
		}
    }
}
