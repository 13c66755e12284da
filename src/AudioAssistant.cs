using UnityEngine;

/// <summary>
/// Plays the named music tracks and sounds; the scene reaches it through the static main set in Awake.
/// </summary>
public class AudioAssistant : MonoBehaviour {
	public static AudioAssistant main;

	[SerializeField] private AudioClip[] tracks;
	[SerializeField] private AudioClip[] sounds;
	private AudioSource music;
	private AudioSource sfx;

	private void Awake() {
		main = this;
		music = gameObject.AddComponent<AudioSource>();
		sfx = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the named track in a loop in place of the one playing.
	/// </summary>
	public void PlayMusic(string trackName) {
		music.clip = Find(tracks, trackName);
		music.loop = true;
		music.Play();
	}

	/// <summary>
	/// Plays the named sound once.
	/// </summary>
	public static void Shot(string clipName) {
		main.sfx.PlayOneShot(Find(main.sounds, clipName));
	}

	private static AudioClip Find(AudioClip[] clips, string clipName) {
		foreach (var clip in clips) {
			if (clip.name == clipName) {
				return clip;
			}
		}

		return null;
	}
}
