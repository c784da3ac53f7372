/*
 * Keeps one background-music object alive across scene loads and, each frame, starts or stops its
 * AudioSource so playback follows Settings.music.
 */
using UnityEngine;

public class MusicSingleton : MonoBehaviour {
	private AudioSource bgmusic;
	private static MusicSingleton instance = null;
	
	public static MusicSingleton Instance {
		get {
			return instance;
      	}
	}
	
	void Awake() {
		// A copy created by a later scene load destroys itself, so the first instance stays.
		if (instance != null && instance != this) {
          Destroy(this.gameObject);
          return;
		} else {
			instance = this;
		}
		DontDestroyOnLoad(this.gameObject);
	}

	void Start () {
		bgmusic = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Settings.music != bgmusic.isPlaying) {
			if (Settings.music) {
				bgmusic.Play();
			} else {
				bgmusic.Stop();
			}		
		}
	}
}
