using UnityEngine;

/// <summary>
/// Plays the song of the gameplay scene from the AudioSource on its object; PauseMenu pauses it and
/// plays it on.
/// </summary>
public class SongPlayer : MonoBehaviour {

	public void Pause(){
		GetComponent<AudioSource>().Pause();
	}
	public void Play(){
		// UnPause goes on from where Pause stopped; AudioSource.Play would start the song over.
		GetComponent<AudioSource>().UnPause();
	}
}
