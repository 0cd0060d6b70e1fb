/*
 * Reads the last song name and the float results from PlayerPrefs, truncating the results to ints.
 * It shows the name and activates the points display.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndMenu : MonoBehaviour {

	public Text nome;
	public Transform pontosTrf, acertosTrf, errosTrf, percentTrf;
	public int pontos, acertos, erros, percent;
	// Use this for initialization
	void Start () {
		nome.text = PlayerPrefs.GetString("LastSong");
		acertos = (int)PlayerPrefs.GetFloat("NotesHit");
		erros = (int)PlayerPrefs.GetFloat("NotesMissed");
		percent = (int)PlayerPrefs.GetFloat("Percentage");
		pontos = (int)PlayerPrefs.GetFloat("Pontos");

		pontosTrf.gameObject.SetActive(true);

	}
}
