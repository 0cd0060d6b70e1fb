/*
 * The arrow keys move pointer between 0 and 1. Each frame, only the highlight child at pointer
 * keeps its Image enabled. Return while pointer is 0 calls Iniciar on this object's
 * ButtonsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PCVersionManager : MonoBehaviour {

	int pointer;

	public Transform highlight;
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.DownArrow))
			pointer++;
		if(Input.GetKeyDown(KeyCode.UpArrow))
			pointer--;

		pointer = Mathf.Clamp(pointer,0,1);

		SetSelection();

		if(Input.GetKeyDown(KeyCode.Return) && pointer == 0){
			GetComponent<ButtonsManager>().Iniciar();
		}
	}
	void SetSelection(){
		for(int i=0;i<highlight.childCount;i++){
			highlight.GetChild(i).GetComponent<Image>().enabled = false;
		}
		highlight.GetChild(pointer).GetComponent<Image>().enabled = true;
	}
}
