/*
 * Keeps the attached audio source in step with two PlayerPrefs flags, reread on every frame: it
 * starts playing when neither the global nor the background-music flag is set, and it stops when
 * either one is set.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

	private bool muted;
	private bool BGMmuted;

	void Awake () {
		SoundCheck();
		BGMSoundCheck();
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		SoundCheck();
		BGMSoundCheck();

		if(!muted)
		{
			if(!BGMmuted && !audio.isPlaying)
			{
				audio.Play();
			}else if(BGMmuted && audio.isPlaying)
			{
				audio.Stop();
			}
		}else if(muted)
		{
			audio.Stop();
		}
	}

	private void SoundCheck(){
		// Only the values 1 and 0 change the flag, so any other stored value keeps the previous
		// state; a missing key reads as 0, which means not muted.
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
}
