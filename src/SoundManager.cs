/*
 * Central audio player that callers reach through Instance, which finds a SoundManager in the
 * scene or builds a persistent one. The named play methods route to dedicated AudioSources. Most
 * go through play_source or play_source_clips, which may randomise pitch, pick a clip and set
 * volume before playing. Footsteps play on each "step" event subscribed in Awake. Dialogue blips
 * are gated by a settings toggle and a minimum interval.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public float volume = 1f;
	/// <summary>
	/// Default pitch bounds used by play_step and RandomizeSfx, and by play_source whenever it is
	/// given a zero bound.
	/// </summary>
	public float lowPitchRange = .95f;
	public float highPitchRange = 1.05f;
	/// <summary>
	/// Minimum seconds between two message sounds in play_message.
	/// </summary>
	public float message_time_delta = .5f;

	private static SoundManager m_Instance = null;
	private static object m_Lock = new object();
	public AudioSource efxSource;
	public AudioSource stepSource;
	public AudioSource message_source;
	public AudioSource horror_source;
	public AudioSource phone_call;
	public AudioSource get_item_source;
	public AudioSource door_source;
	public AudioSource scream_source;
	public AudioSource death_source;
	public AudioSource phone_source;

	public AudioClip horror_sound;
	public AudioClip tension_horror_sound;
	public AudioClip open_box_sound;
	public AudioClip door_open_sound;
	public AudioClip door_close_sound;
	public AudioClip horror_magic;
	public AudioClip scare_sound;
	public AudioClip[] stepClips;
	public AudioClip[] horror_transition_clips;
	public AudioClip[] gav_clips;


	public static SoundManager Instance {
		get {
			// The lock serialises the lookup so concurrent first calls create at most one
			// instance.
			lock ( m_Lock) {
				if (m_Instance == null)   {
					m_Instance = (SoundManager)FindObjectOfType ( typeof (SoundManager));
					if (m_Instance == null)  {
						Debug.Log (( typeof (SoundManager )).ToString () + " (Singleton)");
						// With no SoundManager in the scene, a new GameObject carries one and
						// survives scene loads; its sources and clips start unassigned.
						GameObject gameObject  = new GameObject();
						m_Instance = gameObject.AddComponent<SoundManager>();
						gameObject.name =  typeof (SoundManager ).ToString () + " (Singleton)";
						DontDestroyOnLoad(gameObject);
					}
				}
			}
			return m_Instance;
		}
		
	}
	
	void Awake()
	{

		// From Awake on, every "step" event plays a random footstep.
		EventManager.StartListening ("step", play_step);
	}

	public void start_phone_call()
	{
		phone_call.Play();
	}

	public void stop_phone_call()
	{
		phone_call.Stop();
	}


	/// <summary>
	/// A zero bound falls back to the matching pitch field and a zero volume means full volume. A
	/// null or empty clip array keeps the source's current clip.
	/// </summary>
	public void play_source_clips(AudioSource source, AudioClip[] clips = null, bool pitch = false, 
		float lowPitchRange = 0f, float highPitchRange = 0f, float volume = 0f)
	{
		if (source == null) return;
		
		if (pitch) 
		{
			var low = this.lowPitchRange;
			var high = this.highPitchRange;
			if (lowPitchRange != 0) low = lowPitchRange ;
			if (highPitchRange != 0) high = highPitchRange;
			source.pitch = Random.Range (low, high);
		}

		if (clips != null && clips.Length > 0) 
		{
			int randomIndex = Random.Range(0, clips.Length);
			source.clip = clips [randomIndex];
		}

		// Unlike play_source, a zero volume resets the source to 1 instead of keeping its previous
		// volume.
		if (volume != 0) 
		{
			source.volume = volume;
		} 
		else 
		{
			source.volume = 1f;
		}


		source.Play ();
		
	}

	public void play_source(AudioSource source, AudioClip clip = null, bool pitch = false,
		float lowPitchRange = 0f, float highPitchRange = 0f, float volume = 0f)
	{
		if (source == null) return;

		// Zero leaves the source's previous volume in place; for example, play_phone_click passes
		// 0 and keeps phone_source's volume.
		if (volume != 0) {
			source.volume = volume;
		}
		
		// Without pitch, the source is reset to 1 so a pitch randomised by an earlier call does
		// not carry over.
		if (pitch) 
		{
			var low = this.lowPitchRange;
			var high = this.highPitchRange;
			if (lowPitchRange != 0) low = lowPitchRange ;
			if (highPitchRange != 0) high = highPitchRange;
			source.pitch = Random.Range (low, high);
		} 
		else 
		{
			source.pitch = 1f;
		}

		if (clip != null) {
			source.clip = clip;
		}
		
		source.Play ();
		
	}
	
	public void PlaySingle (AudioClip clip, float volume = 1f)
	{
		efxSource.volume = volume;
		efxSource.clip = clip;
		efxSource.Play ();
	}
	
	public void play_step ()
	{
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
		int randomIndex = Random.Range(0, stepClips.Length);
		var pitch = Random.Range (lowPitchRange, highPitchRange);
		
		stepSource.clip = stepClips [randomIndex];
		
		stepSource.pitch = pitch;
		
		stepSource.Play();
	}
	
    public void play_horror_sound ()
    {
		play_source (horror_source, horror_sound, true, .95f, 1.05f, 0.3f);
	}
	
	public void open_box ()
	{
		PlaySingle(open_box_sound, 1.0f);
	}
	
	public void play_tension_horror ()
	{
		play_source (horror_source, tension_horror_sound, true, .95f, 1.05f, 0.3f);
	}

	public void play_horror_magic ()
	{
		play_source (horror_source, horror_magic, true, .95f, 1.05f, 0.3f);
	}

	public void play_alex_scream ()
	{
		// Replays the clip already assigned to the source at pitch 1 with its volume unchanged.
		play_source (scream_source, scream_source.clip);
	}

	public void play_death ()
	{
		play_source(death_source, death_source.clip);
	}
	
	public void play_phone_click ()
	{
		play_source (phone_source, phone_source.clip, true, 0.95f, 1.05f, 0f);
	}

	public void play_scare_sound ()
	{
		play_source (horror_source, scare_sound, true, 0.95f, 1.05f, 0.3f);
	}

	public void play_get_item ()
	{
		play_source (get_item_source, get_item_source.clip);
	}

	public void play_open_door ()
	{
		// Opening plays at 0.03 volume and closing at full volume on the same source.
		play_source (door_source, door_open_sound, false, 0f, 0f, 0.03f);
	}

	public void play_close_door ()
	{
		play_source (door_source, door_close_sound, false, 0f, 0f, 1f);
	}
	
	public void play_gav ()
	{
		// Pitch is drawn between 1 and 1.05, so these clips never play below normal pitch.
		play_source_clips (efxSource, gav_clips, true, 1f, 1.05f, 0.5f);
	}

	public void play_horror_transition (int num)
	{
		// Out-of-range indexes snap to the nearest clip: with three clips, 5 plays index 2 and -1
		// plays index 0.
		num = Mathf.Clamp (num, 0, (horror_transition_clips.Length - 1));
		 
		play_source (horror_source, horror_transition_clips [num]);
	}

	public void play_message(talk_ton ton = talk_ton.main_char)
	{
		if (!SettingsMenuManager.Instance.get_settings_val("text_sound")) return;

		// Drops calls that arrive too soon: with the 0.5 s default, a call 0.3 s after the last
		// played sound is ignored and does not reset the timer.
		if (Time.time - last_message_sound_time < message_time_delta) return;

		last_message_sound_time = Time.time;

		var pitch = 1f;

		// Each tone gets its own random pitch band, and any other tone plays at pitch 1.
		switch (ton) 
		{
			case talk_ton.main_char:
				pitch = Random.Range(0.8f, 1.2f);
				break;
			case talk_ton.women:
				pitch = Random.Range(1.2f, 1.6f);
				break;
		}

		message_source.pitch = pitch;
		message_source.Play ();
	}
	
	private bool step_enabled = false;
	private float last_message_sound_time;


	public void set_step_enabled(bool step_enabled) {
		this.step_enabled = step_enabled;
	}
	
	//RandomizeSfx chooses randomly between various audio clips and slightly changes their pitch.
	public void RandomizeSfx (params AudioClip[] clips)
	{
		// Uses the default pitch bounds and leaves efxSource's volume as last set.
		var randomIndex = Random.Range (0, clips.Length);
		var randomPitch = Random.Range (lowPitchRange, highPitchRange);
		
		efxSource.pitch = randomPitch;
		efxSource.clip = clips [randomIndex];
		efxSource.Play ();
	}
}
