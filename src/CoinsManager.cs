/*
 * Keeps the coin balance in totalCoins and mirrors every change to PlayerPrefs "TotalCoins" and to
 * the label. BuyItem spends only when the balance covers the price; otherwise it shows the
 * purchase prompt, whose OpenShop opens the ButtonsManager shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsManager : MonoBehaviour {

	public int totalCoins;
	public Text label;
	public bool test;
	public Transform comprarMoedas;
	public Transform shop;
	public ButtonsManager bm;

	// Use this for initialization
	void Start () {
		if(!PlayerPrefs.HasKey("TotalCoins"))
			if(test)
				PlayerPrefs.SetInt("TotalCoins",999999);
			else
				PlayerPrefs.SetInt("TotalCoins",0);
		totalCoins = PlayerPrefs.GetInt("TotalCoins");
		label.text = string.Empty + totalCoins;

		// This runs after the saved balance is loaded, so a debug build resets it to 99999 on each
		// start.
		if (Debug.isDebugBuild){
			totalCoins = 99999;
			PlayerPrefs.SetInt("TotalCoins",99999);
			label.text = string.Empty + totalCoins;
        }
	}

	/// <summary>
	/// A price equal to the balance succeeds and leaves 0. A price of 150 against 100 returns false
	/// and leaves the balance unchanged.
	/// </summary>
	public bool BuyItem(int price){
		if(totalCoins >= price){
			totalCoins -= price;
			PlayerPrefs.SetInt("TotalCoins",totalCoins);
			label.text = string.Empty + totalCoins;
			return true;
		}else{
			comprarMoedas.gameObject.SetActive(true);
			return false;
		}
	}
	public void OpenShop(){
		comprarMoedas.gameObject.SetActive(false);
		bm.OpenShop();
	}
	public void CloseComprarMoedas(){
		comprarMoedas.gameObject.SetActive(false);
	}
	public void UpdateValue(int value){
		totalCoins += value;
		PlayerPrefs.SetInt("TotalCoins",totalCoins);
		label.text = string.Empty + totalCoins;
	}
}
