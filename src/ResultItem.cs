/*
 * Animates one result counter. Begin starts Pontos, which steps by 500, or countUp, which steps by
 * 1. Each reads the float PlayerPrefs value named by prefs and waits delay seconds per step. At
 * the end it shows the exact value, reveals next and continuar, mutes its own audio and plays
 * audio on a parent or sibling. The percent counter shows the audio and fire buttons one second
 * later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ResultItem : MonoBehaviour {

	public Transform next;
	public Transform voltar;
	public Transform audio,fogo;
	public Transform continuar;
	public CoinsManager coins;
	public int result;
	public string prefs;
	public float delay;
	public bool pontos;
	public bool percent;
	public bool acertos;

	public void Begin(){
		if(pontos)
			StartCoroutine("Pontos");
		else
			StartCoroutine("countUp");
		GetComponent<AudioSource>().Play();

		if(acertos)
			transform.GetChild(2).gameObject.SetActive(true);
	}
	IEnumerator countUp () {
		result = (int)PlayerPrefs.GetFloat(prefs);
		int count = 0;
		// A result of 0 or less skips the loop, and the final value shows at once.
		while (count < result) {
			count++;
			yield return new WaitForSeconds(delay);
			if(percent)
				transform.GetChild(1).GetComponent<Text>().text = string.Empty + count + "%";
			else{
				transform.GetChild(1).GetComponent<Text>().text = string.Empty + count;
				// Each counted unit adds one coin, so a result of 37 adds 37. The total is written
				// to PlayerPrefs only in the acertos branch below.
				if(coins){
					coins.totalCoins++;
					coins.label.text = string.Empty + coins.totalCoins;
				}
			}
		}
		if(percent)
			transform.GetChild(1).GetComponent<Text>().text = string.Empty + result + "%";
		else
			transform.GetChild(1).GetComponent<Text>().text = string.Empty + result;

		if(next != null)
			next.gameObject.SetActive(true);

		if(continuar != null)
			continuar.gameObject.SetActive(true);

		GetComponent<AudioSource>().volume = 0;

		if(acertos){
			transform.GetChild(2).gameObject.SetActive(false);
			transform.parent.parent.GetComponent<AudioSource>().Play();
			PlayerPrefs.SetInt("TotalCoins",coins.totalCoins);
		}else if(percent){
			transform.parent.GetChild(1).GetComponent<AudioSource>().Play();
			Invoke("ShowButtons",1f);
		}else{
			transform.parent.GetComponent<AudioSource>().Play();
		}

	}
	void ShowButtons(){
		audio.gameObject.SetActive(true);
		fogo.gameObject.SetActive(true);
	}
	IEnumerator Pontos () {
		result = (int)PlayerPrefs.GetFloat(prefs);
		int count = 0;
		// The count can overshoot; a result of 1200 shows 500, 1000 and 1500 before the exact 1200
		// replaces it.
		while (count < result) {
			count+=500;
			yield return new WaitForSeconds(delay);

				transform.GetChild(1).GetComponent<Text>().text = string.Empty + count;
			
		}
			transform.GetChild(1).GetComponent<Text>().text = string.Empty + result;
		
		if(next != null)
			next.gameObject.SetActive(true);
		GetComponent<AudioSource>().volume = 0;
		transform.parent.GetComponent<AudioSource>().Play();

	}
}
