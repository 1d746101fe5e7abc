/*
 * Opens and closes the settings menu, stopping scaled time and switching the audio mixer to the
 * paused snapshot while it is open, and shows one SettingsPage at a time. The exit button opens
 * the menu, returns from a sub-page to the settings page, or closes it from the settings page;
 * select_page also closes it when asked for the settings page while that page is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System;
using UnityEngine.Events;

[System.Serializable]
public class SettingsPage {
	public settings_pages page;
	public GameObject gameObject;
}

public class SettingsMenuManager : Singleton<SettingsMenuManager> {
	public bool controlable = false;
	public bool active = false;
	
	private SettingsPage cur_page;

	private int selectedId = 1;

	public SettingsPage[] pages;
	public GameObject settingsObj;

	public AudioMixerSnapshot paused;
    public AudioMixerSnapshot unpaused;

    [HideInInspector]
    public bool change_time_scale = true;
	[HideInInspector]
	private bool wasActivated = false;

	string last_input_up;
	string last_input_down;


	public UnityEvent onActivateEvent_;
	public UnityEvent onDeactivateEvent_;

	void Start ()
	{
		QualitySettings.vSyncCount = 1;
		Application.targetFrameRate = 60;
		// Once the menu has been opened, wasActivated stays true, so later music changes no longer
		// switch to the unpaused snapshot.
		EventManager.StartListening("music:changed", () => {
			if (!wasActivated) {
				unpaused.TransitionTo(.01f);
			}
		});
	}

	public void change_language() {
		Localization.setRus(!Localization.isRus());
		EventManager.TriggerEvent("change_lang");
	}

	public void selectPage(int id) {
		select_page((settings_pages)id);	
	}

    /// <summary>
    /// PlayerPrefs.GetInt gives 0 for a missing key, so an unset option reads as false.
    /// </summary>
    public bool get_settings_val(string val_name) {
        return PlayerPrefs.GetInt(val_name) == 1;
    }

    public void Activate() {
		if (change_time_scale) {
			Time.timeScale = 0;
		}
		
		paused.TransitionTo(.01f);
		onActivateEvent_?.Invoke();
        settingsObj.SetActive(true);
		active = true;
		wasActivated = true;
		select_page();
	}

	public void Deactivate() {		
		if (change_time_scale) {
			Time.timeScale = 1;
		}
		unpaused.TransitionTo(.01f);
		onDeactivateEvent_?.Invoke();
        settingsObj.SetActive(false);
		active = false;
		// Clearing cur_page lets the next Activate open the settings page instead of closing it
		// through check_page.
		cur_page = null;
	}

	public void try_exit_menu() {
        Singleton<Confirmer>.Instance.show_confirmer(
			"Вы уверены, что хотите выйти в главное меню?", 
			exit_main_menu);
	}

	public void try_exit() {
		Singleton<Confirmer>.Instance.show_confirmer("Вы уверены, что хотите выйти?", exit);
	}

	public void open_website() {
		Application.OpenURL("https://game-website.example/");
	}

	public void go_to_steam() {
		Application.OpenURL("https://store.steampowered.com/app/STEAM_APP_ID/Almost_My_Floor/");
	}

	public void exit() {
		Application.Quit();
	}
	public void exit_main_menu() {
		MainCharacter.Instance.handle_exit(true, 1);
	}

	/// <summary>
	/// True only when the settings page is both requested and current, which turns select_page into
	/// a toggle for that page.
	/// </summary>
	public bool check_page(settings_pages page_type) {
		if (cur_page == null) {
			return false;
		}
		return page_type == settings_pages.settings && cur_page.page == settings_pages.settings;
	}

	public void select_page(settings_pages page_type=settings_pages.settings) {
		if (check_page(page_type)) {
			Deactivate();
			return;
		}

		foreach (SettingsPage page in pages) {
			if (page.page == page_type) {
				cur_page = page;
				page.gameObject.SetActive(true);
			} else {
				page.gameObject.SetActive(false);
			}
		}

	}

	void Update()
	{
		if (!controlable) {
			return;
		}

		if (Input.GetButtonDown(Buttons.exit))
		{
			if (active) {
				if (cur_page.page == settings_pages.settings) {
					Deactivate();
				} else {
					select_page();
				}
			} else {
				Activate();
			}
		}
	}
}
