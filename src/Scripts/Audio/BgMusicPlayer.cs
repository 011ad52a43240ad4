/*
 * Background music that stays alive across scene loads as a single instance and plays only outside
 * the scene named "Stage". Awake keeps the object that Instance resolves to and destroys any other
 * copy. Every frame, Update rereads the mute flags from PlayerPrefs and the current scene name. It
 * destroys the object once "Stage" is loaded; otherwise it plays or stops the audio as the flags
 * require.
 */
using UnityEngine;

public class BgMusicPlayer : MonoBehaviour {

	private bool muted;
	private bool BGMmuted;
	private bool InMainMenu;

	private static BgMusicPlayer instance = null;
	public static BgMusicPlayer Instance
	{
		get
		{
			if(instance == null)
			{
				// The first lookup caches whatever instance FindObjectOfType finds, so a copy
				// loaded later sees the cached object and destroys itself in Awake.
				instance = (BgMusicPlayer) FindObjectOfType(typeof(BgMusicPlayer));
			}
			return instance;
		}
	}
	void Awake ()
	{
		if(Instance != this)
		{
			Destroy(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
		}

		SoundCheck ();
		BGMSoundCheck();
		if(Application.loadedLevelName == "Stage"){
			InMainMenu = false;
		}else{
			InMainMenu = true;
		}

	}
	// Use this for initialization
	void Start () {
		if(!InMainMenu)
		{
			audio.Stop ();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		SoundCheck();
		BGMSoundCheck();
		levelCheck();

		if(!InMainMenu)
		{
			// Destroy takes effect only after the frame, so the rest of Update still runs; the
			// audio branch below is skipped because InMainMenu is false.
			Destroy(gameObject);
		}

		if(InMainMenu){

			if(!muted)

			{
				if(!BGMmuted && !audio.isPlaying)
				{
					audio.Play();
				}else if(BGMmuted && audio.isPlaying)
				{
					audio.Stop();
				}
			} else {
				audio.Stop();
			}
		}
	}

	private void SoundCheck(){
		if(PlayerPrefs.GetInt("AudioIsMuted") == 1) {
			muted = true;
		}else if(PlayerPrefs.GetInt("AudioIsMuted") == 0) {
			muted = false;
		}
	}

	private void BGMSoundCheck(){
		if(PlayerPrefs.GetInt("BGMIsMuted") == 1) {
			BGMmuted = true;
		}else if(PlayerPrefs.GetInt("BGMIsMuted") == 0) {
			BGMmuted = false;
		}
	}

	private void levelCheck(){
		if(Application.loadedLevelName == "Stage"){
			InMainMenu = false;
		}else{
			InMainMenu = true;
		}
	}
}
