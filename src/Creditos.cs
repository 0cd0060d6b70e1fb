/*
 * Opens the entry of URLs at the given index.
 */
using UnityEngine;

public class Creditos : MonoBehaviour {

	public string[] URLs;
	public void OpenURL(int index){
		Application.OpenURL(URLs[index]);
	}
}
