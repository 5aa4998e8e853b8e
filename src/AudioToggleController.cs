/*
 * Switches the saved volume between full and silent and shows an overlay while it is zero or less.
 */
using UnityEngine;

public class AudioToggleController : MonoBehaviour {

	[SerializeField]
	private GameObject offOverlay;

	// Use this for initialization
	void Start () {
		offOverlay.SetActive(Settings.Volume <= 0f);
	}

	public void ToggleAudio() {
		float volume = Settings.Volume;
		// Volumes above 0.5 go to 0 and all others to 1, so 0.3 becomes 1.
		Settings.Volume = volume > 0.5f ? 0f : 1f;

		offOverlay.SetActive(Settings.Volume <= 0f);
	}
	

}
