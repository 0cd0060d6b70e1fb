/*
 * Drives one shop or selection item. Its index is its position among its siblings, and its unlock
 * is saved as 1 under prefsAux plus "-" plus that index. Start sets the price label and picks the
 * locked or unlocked look from the flag or the saved key. Desbloquear pays through
 * CoinsManager.BuyItem and saves the unlock. Song items also show a progress bar from "percent"
 * plus the index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemData : MonoBehaviour {

	public int index;
	public bool unlocked;
	public int coins;
	public bool musica;
	public bool neck;
	public bool cenario;
	public bool embreve;
	public bool PC;
	public string prefsAux;
	public Color unlockedColor,lockedColor;
	public ButtonsManager bm;
	public CoinsManager cm;

	int totalCoins;
	// Use this for initialization
	void Start () {
		totalCoins = PlayerPrefs.GetInt("TotalCoins");

		transform.GetChild(2).GetComponent<Text>().text = FormatPrice(coins);
		// index ends as the last sibling whose name matches this one. For example, a third child
		// gives 2, and duplicate names resolve to the later position.
		for(int i = 0; i < transform.parent.childCount;i++){
			if(transform.parent.GetChild(i).name.Equals(this.name))
				index = i;
		}

		if(!unlocked){
			// With prefsAux "X" and index 2, the key read is "X-2".
			if(PlayerPrefs.GetInt(prefsAux + "-" + index) == 1){
				unlocked = true;
				SetInitialUnlocked();
			}else{
				unlocked = false;
				if(!embreve)
					transform.GetChild(2).gameObject.SetActive(true);
				transform.GetChild(3).gameObject.SetActive(false);
				transform.GetChild(4).GetChild(1).gameObject.SetActive(true);
			}
		}else{
			transform.GetChild(0).GetComponent<Image>().color = Color.white;
			transform.GetChild(1).GetChild(0).GetComponent<Image>().color = unlockedColor;

			transform.GetChild(2).gameObject.SetActive(false);
			GetComponent<Image>().color = Color.white;
			
			transform.GetChild(4).GetChild(1).gameObject.SetActive(false);
		}
		Debug.Log(gameObject.name);
		if(PC)
			transform.GetChild(3).gameObject.SetActive(false);

	}
	void OnEnable(){
		// OnEnable runs before Start on the first activation, so the short delay lets Start set
		// index before SetPercent reads it.
		if(musica)
			Invoke("SetPercent",0.1f);
	}
	void SetPercent(){
		// The stored int is read into a float so the division below gives a fraction; 75 becomes
		// 0.75 on the slider. Exactly 100 also shows child 5.
		float percent = PlayerPrefs.GetInt("percent" + index);

		if(percent == 100)
			transform.GetChild(5).gameObject.SetActive(true);

		percent/=100;
		transform.GetChild(3).GetComponent<Slider>().value = percent;
		transform.GetChild(3).GetChild(2).GetComponent<Text>().text = PlayerPrefs.GetInt("percent" + index) + "%";
	}
	public void Desbloquear(){
		SetUnlocked();
	}
	private void SetInitialUnlocked(){
		GetComponent<Image>().color = Color.white;
		transform.GetChild(0).GetComponent<Image>().color = Color.white;
		transform.GetChild(1).GetChild(0).GetComponent<Image>().color = unlockedColor;
		
		transform.GetChild(2).gameObject.SetActive(false);

		if(musica)
			transform.GetChild(3).gameObject.SetActive(true);
		transform.GetChild(4).GetChild(0).gameObject.SetActive(true);
		transform.GetChild(4).GetChild(1).gameObject.SetActive(false);

	}
	private void SetUnlocked(){
		Debug.Log("value " + unlocked);

		// Because of short-circuiting, only locked items call BuyItem, so an unlocked one is never
		// charged. A failed purchase shows the prompt and changes nothing here.
		if(unlocked == false && cm.BuyItem(coins))
		{
			PlayerPrefs.SetInt(prefsAux + "-" + index,1);
			unlocked = true;
			GetComponent<Image>().color = Color.white;
			transform.GetChild(0).GetComponent<Image>().color = Color.white;
			transform.GetChild(1).GetChild(0).GetComponent<Image>().color = unlockedColor;
			
			transform.GetChild(2).gameObject.SetActive(false);

			if(musica)
				transform.GetChild(3).gameObject.SetActive(true);
			transform.GetChild(4).GetChild(0).gameObject.SetActive(true);
			transform.GetChild(4).GetChild(1).gameObject.SetActive(false);
			
		}
	}
	private string FormatPrice(int value) {
		
		// N0 adds the current culture's group separators and no decimals; 1500 becomes "1,500"
		// under en-US.
		return string.Format("{0:N0}", value);
	}
}
