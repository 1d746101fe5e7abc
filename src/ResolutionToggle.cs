/*
 * Fills a TextMeshPro dropdown with the screen's resolutions and applies the chosen one full
 * screen, saving its width and height to PlayerPrefs. Labels of the form width x height key
 * screen_resolutions_dict, which onValueChange uses to turn the selected option back into a
 * Resolution.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;


public class ResolutionToggle : MonoBehaviour {
	 Resolution[] resolutions;
	public GameObject apply_obj;
	public GameObject gem_apply_obj;

	public SettingsMenuManager manager;

	public Dictionary<string, Resolution> screen_resolutions_dict = new Dictionary<string, Resolution>();

    public TextMeshProUGUI textMesh;
	public Resolution cur_resolution;

	public TMP_Dropdown m_Dropdown;

	public int id;

	public UnityEngine.UI.ScrollRect m_ScrollRect;
	public UnityEngine.UI.Scrollbar scrollbar;

	public void  Start () {
     	resolutions = Screen.resolutions;
		cur_resolution = Screen.currentResolution;

		int option_index = 0;
		// Walking from the last entry back, each width x height label is added once, so entries
		// that differ only in refresh rate collapse into one option and the one nearest the end of
		// Screen.resolutions is kept.
		for (int i = resolutions.Length - 1; i >= 0; i--) {
			Resolution res = resolutions[i];
			string res_string = res.width + "x" + res.height;
			if (!screen_resolutions_dict.ContainsKey(res_string)) {
				screen_resolutions_dict.Add(res_string, res);
				m_Dropdown.options.Add(new TMP_Dropdown.OptionData(res_string));
				if (cur_resolution.width == res.width) {
					id = option_index;
					m_Dropdown.value = id + 1;
				}

				option_index++;
			}
		}

		// Registered after the options are filled, so setting m_Dropdown.value in the loop does
		// not reach apply through this listener.
		m_Dropdown.onValueChanged.AddListener(delegate {
			onValueChange();
		});
	}
	public void onValueChange() {
		// Every option must be one added in Start, since its text is the dictionary key.
		string val = m_Dropdown.options[m_Dropdown.value].text;
		cur_resolution = screen_resolutions_dict[val];
		apply();
	}

	public void refresh() {
		apply_obj.SetActive(false);
		gem_apply_obj.SetActive(false);
		resolutions = Screen.resolutions;
		cur_resolution = Screen.currentResolution;
		for (int i = 0; i < resolutions.Length; i++) {
			Resolution res = resolutions[i];
			if (cur_resolution.width == res.width) {
				id = i;
			}
		}
	}
		
	public void apply() {
		Screen.SetResolution(cur_resolution.width, cur_resolution.height, true);
        PlayerPrefs.SetInt("resolution_width", cur_resolution.width);
        PlayerPrefs.SetInt("resolution_height", cur_resolution.height);
    }
}
