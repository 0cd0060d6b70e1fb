/*
 * Pause stops the SongPlayer and switches the canvas to overlay mode while the pause menu shows.
 * Continuar restores camera mode and resumes playback. Sair and Restart set "loadLevel" and go
 * through the LoadLevel scene, which then opens the menu or the gameplay scene. SetActive toggles
 * the guitar parts and every active object named "Nota(Clone)".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour {

	public Transform[] guitar;
	public ArrayList note;
	public Transform pauseMenu;
	public SongPlayer songPlayer;
	public GuitarGameplay guitarGp;
	public GameplayManager gpm;
	public Canvas canvas;

	void SetActive(bool value){
		for(int i=0;i<guitar.Length;i++){
			guitar[i].gameObject.SetActive(value);
		}
		foreach(GameObject go in FindObjectsOfType(typeof(GameObject)))
		{
			if(go.name.Equals("Nota(Clone)"))
				go.gameObject.SetActive(value);
		}
	}

	public void Pause(){
		songPlayer.Pause();
		canvas.renderMode = RenderMode.ScreenSpaceOverlay;
		pauseMenu.gameObject.SetActive(true);
	}
	public void Continuar(){
		canvas.renderMode = RenderMode.ScreenSpaceCamera;
		songPlayer.Play();
		pauseMenu.gameObject.SetActive(false);
	}
	public void Sair(){
		gpm.HideBanner();
		PlayerPrefs.SetString("loadLevel","MainMenu");
		SceneManager.LoadScene ("LoadLevel");
    }
	public void Restart(){

		PlayerPrefs.SetString("loadLevel","GuitarUnity");
        SceneManager.LoadScene("LoadLevel");
    }
}
