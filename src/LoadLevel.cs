/*
 * Loads the scene named in "loadLevel" asynchronously. When that operation completes, it loads the
 * same scene again by name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour {

	public AsyncOperation op;
	string level;
	// Use this for initialization
	void Start () {

		level = PlayerPrefs.GetString("loadLevel");
		op = SceneManager.LoadSceneAsync(level);

		StartCoroutine(Load());

	}	
	
	IEnumerator Load () {

		yield return op;
        SceneManager.LoadScene(level);
	}
}
