using System;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// Jobs 25 (pause menu and settings), 26 (stats), 30 (sound) and 33 (Steam overlay log).
public class SettingsAndSoundTests : EngineFixture
{
	static void Press(string button) { Host.SetButton(button, true); Host.Frame(); Host.SetButton(button, false); Host.Frame(); }

	static AudioSource Src(string name) => TestScene.Add<AudioSource>(name);

	static AudioClip Clip(string name) => new AudioClip { name = name };

	static CheckBox Box()
	{
		var b = TestScene.Add<CheckBox>();
		b.check_obj = new GameObject("tick");
		b.checkboxSaveName = "text_sound";
		b.default_val = true;
		return b;
	}

	static bool Active(SettingsMenuManager m, int page) => m.pages[page].gameObject.activeSelf;

	// Job 25: exit pauses and opens, pages switch, exit steps back then closes; a music change keeps it paused; exit asks to confirm.
	[Fact]
	public void ExitButtonPausesSwitchesPagesAndCloses()
	{
		var menu = TestScene.Add<SettingsMenuManager>();
		menu.controlable = true;
		menu.settingsObj = new GameObject("menu");
		menu.paused = new AudioMixerSnapshot();
		menu.unpaused = new AudioMixerSnapshot();
		menu.pages = new[] { settings_pages.settings, settings_pages.controls, settings_pages.credits }
			.Select(p => new SettingsPage { page = p, gameObject = new GameObject(p.ToString()) }).ToArray();
		var confirmer = TestScene.Confirmer();
		TestScene.Cursor();
		Host.Frame();
		Press("exit");
		Assert.True(menu.active && menu.settingsObj.activeSelf && Active(menu, 0) && !Active(menu, 1));
		Assert.Equal(0, Time.timeScale);
		Assert.Same(menu.paused, AudioMixerSnapshot.current);
		EventManager.TriggerEvent("music:changed");
		Assert.Same(menu.paused, AudioMixerSnapshot.current);
		menu.selectPage(1);
		Assert.True(Active(menu, 1) && !Active(menu, 0));
		Press("exit");
		Assert.True(menu.active && Active(menu, 0) && !Active(menu, 1));
		Press("exit");
		Assert.False(menu.active || menu.settingsObj.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Same(menu.unpaused, AudioMixerSnapshot.current);
		Press("exit");
		menu.selectPage(0);
		Assert.False(menu.active);

		menu.try_exit();
		Assert.True(confirmer.anim.GetBool("show"));
		Assert.Equal(0, Application.quitCalls);
		confirmer.confirm();
		Assert.Equal(1, Application.quitCalls);
	}

	// Job 25: a check box and the resolution dropdown (one size per width x height) save their choice; a restart reads it back.
	[Fact]
	public void CheckBoxAndResolutionChoicesPersist()
	{
		Screen.resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 144 } };
		var box = Box();
		var res = TestScene.Add<ResolutionToggle>();
		res.m_Dropdown = TestScene.Add<TMP_Dropdown>();
		res.m_Dropdown.options.Add(new TMP_Dropdown.OptionData("-"));
		Host.Frame();
		Assert.True(box.check_obj.activeSelf);
		Assert.Equal(new[] { "-", "1920x1080", "1280x720" }, res.m_Dropdown.options.Select(o => o.text));
		Assert.Equal(1, res.m_Dropdown.value);

		box.change_check();
		res.m_Dropdown.value = 2;
		Assert.False(box.check_obj.activeSelf);
		Assert.False(SettingsMenuManager.Instance.get_settings_val("text_sound"));
		Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));

		Host.Reset();
		Application.persistentDataPath = save_dir;
		box = Box();
		Host.Frame();
		Assert.False(box.check_obj.activeSelf);
		Assert.Equal((1280, 720), (PlayerPrefs.GetInt("resolution_width"), PlayerPrefs.GetInt("resolution_height")));
	}

	// Job 25: the music slider steps by speed each frame the UI axis is held past its dead zone.
	[Theory]
	[InlineData(0.2f, 0.5f)]
	[InlineData(-1f, 0.4f)]
	public void MusicSliderFollowsTheAxisPastItsDeadZone(float axis, float expected)
	{
		var s = TestScene.Add<SettingsSliderMusic>();
		s.slider = TestScene.Add<Slider>();
		s.slider.value = 0.5f;
		Host.SetAxis("UIHorizontal", axis);
		Host.Frame();
		Assert.Equal(expected, s.slider.value, 4);
	}

	// Job 26: stats are seeded, set on Steam from the kept copy, refreshed each frame, and a stats watch value reports progress once.
	[Fact]
	public void StatsFollowSteamAndDriveAchievmentProgressOnce()
	{
		TestScene.Achievments("{\"achievments\":[{\"id\":\"LEVELS\",\"condition\":[{\"storage\":\"counters\",\"key\":\"level\",\"value\":3}]," +
			"\"watchValue\":{\"storage\":\"stats\",\"key\":\"levels\",\"value\":3},\"notifications\":[1]}]}");
		TestScene.Add<AchievmentsController>();
		var stats = StatsController.Instance;
		Host.Frame();
		stats.increment("levels");
		stats.increment("unknown");
		Assert.Equal(1, stats.get("levels"));
		Host.Frame();
		Assert.Equal(1, stats.get("levels"));
		Storage.Instance.assign("counters", "level", 1);
		Storage.Instance.assign("counters", "level", 1);
		Assert.Equal(new[] { "Steam SetStat(levels, 1) -> True", "Steam StoreStats() -> True", "Steam IndicateAchievementProgress(LEVELS, 1, 3) -> True" },
			SteamLog.lines.Where(l => !l.Contains("GetStat")));
	}

	// Job 26: an achievement unlocked in an earlier session gets no listeners and never reports again.
	[Fact]
	public void AchievmentUnlockedEarlierIsNotReportedAgain()
	{
		Storage.Instance.assign("counters", "achivementBONES", 1);
		TestScene.Achievments(TestScene.bones);
		TestScene.Add<AchievmentsController>();
		Host.Frame();
		Storage.Instance.assign("counters", "bones", 5);
		Assert.Empty(SteamLog.lines);
	}

	// Job 30: scene sounds set clip, pitch and volume on their sources and play; a cutscene sound on its own source reports its step.
	[Fact]
	public void SceneSoundsPlayThroughTheSoundManager()
	{
		var sm = TestScene.Add<SoundManager>();
		sm.efxSource = Src("efx");
		AudioClip door = Clip("door"), shut = Clip("shut"), coo = Clip("coo"), step = Clip("step");
		var own = TestScene.Add<SoundAnimation>();
		own.source = Src("own");
		own.source.volume = 0.4f;
		own.source.pitch = 1.3f;
		own.clip = door;
		var sosed = TestScene.Add<SosedAudio>();
		(sosed.open_door_clip, sosed.close_door_clip, sosed.sosed_hand) = (door, shut, new GameObject("hand"));
		var pigeons = TestScene.Add<PigeonsSounds>();
		(pigeons.source, pigeons.source2, pigeons.clips) = (Src("p1"), Src("p2"), new[] { coo });
		var woman = TestScene.Add<PrettyWoman>();
		var voice = woman.gameObject.AddComponent<AudioSource>();
		voice.volume = 0.2f;
		woman.step_sound = new[] { step };
		int finished = 0;
		EventManager.StartListening("cutscene_step_finished", () => finished++);
		Host.Frame();
		Assert.False(sosed.sosed_hand.activeSelf);

		own.play_sound(true);
		Assert.Equal((door, 1f, 0.4f, 1, 1), (own.source.clip, own.source.pitch, own.source.volume, own.source.playCount, finished));
		sosed.open_door();
		Assert.True(sosed.sosed_hand.activeSelf);
		Assert.Equal((door, 1f), (sm.efxSource.clip, sm.efxSource.volume));
		sosed.hide_door();
		Assert.False(sosed.sosed_hand.activeSelf);
		Assert.Equal((shut, 2), (sm.efxSource.clip, sm.efxSource.playCount));
		pigeons.play_sound(1);
		pigeons.play_sound(5);
		Assert.Equal((coo, 0.1f, 1, 0), (pigeons.source2.clip, pigeons.source2.volume, pigeons.source2.playCount, pigeons.source.playCount));
		woman.SendMessage("step");
		Assert.Equal((step, 1f, 1), (voice.clip, voice.volume, voice.playCount));
		Assert.InRange(voice.pitch, 0.95f, 1.05f);
	}

	// Job 30: typing blips need the text_sound setting, come at most once per message_time_delta, pitched by voice.
	[Fact]
	public void MessageBlipsNeedTheSettingAndAreThrottled()
	{
		var sm = TestScene.Add<SoundManager>();
		var src = sm.message_source = Src("msg");
		Host.Run(1f);
		sm.play_message();
		Assert.Equal(0, src.playCount);
		PlayerPrefs.SetInt("text_sound", 1);
		sm.play_message(talk_ton.women);
		Assert.InRange(src.pitch, 1.2f, 1.6f);
		Host.Run(0.3f);
		sm.play_message();
		Assert.Equal(1, src.playCount);
		Host.Run(0.3f);
		sm.play_message(talk_ton.common);
		Assert.Equal((2, 1f), (src.playCount, src.pitch));
	}

	// Job 30: PrettyWoman toggles her mouth every 0.1 s while speaking, rests on the first shape, and sorts above while evading.
	[Fact]
	public void PrettyWomanLipSyncAndEvasion()
	{
		var woman = TestScene.Add<PrettyWoman>();
		var anim = woman.gameObject.AddComponent<Animator>();
		var mesh = woman.gameObject.AddComponent<MeshRenderer>();
		mesh.sortingOrder = 5;
		int evaded = 0;
		woman.evasion_event = TestScene.Ev(() => evaded++);
		Host.Frame();
		Func<string, bool> mouth = s => anim.GetCurrentAnimatorStateInfo(1).IsName(s);
		woman.start_lipsing();
		Host.Frame();
		Assert.True(mouth("lipsing_2"));
		Host.Run(0.12f);
		Assert.True(mouth("lipsing_1"));
		woman.stop_lipsing();
		Host.Run(0.1f);
		Assert.True(mouth("lipsing_1"));

		woman.start_evasion();
		Assert.Equal((115, 1), (mesh.sortingOrder, evaded));
		woman.down_sort();
		woman.Flip();
		Assert.Equal((5, -1f), (mesh.sortingOrder, woman.transform.localScale.x));
	}

	// Job 33: the persona name is logged at start, then each overlay open and close Steam posts.
	[Fact]
	public void SteamScriptLogsPersonaAndOverlayChanges()
	{
		TestScene.Add<SteamScript>();
		Host.Frame();
		Callback<GameOverlayActivated_t>.Post(new GameOverlayActivated_t { m_bActive = 1 });
		Callback<GameOverlayActivated_t>.Post(new GameOverlayActivated_t { m_bActive = 0 });
		Assert.Equal(new[] { Environment.UserName, "Steam Overlay has been activated", "Steam Overlay has been closed" },
			Debug.logs.Where(l => !l.Contains(" -> ")));
	}
}
