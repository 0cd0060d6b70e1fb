using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

/// <summary>
/// Applies the chosen fretboard texture from the "Neck" preference to the shared material and the
/// chosen scenery from "Cenario" to the background.
/// </summary>
public class GameplayManager : MonoBehaviour {
	public Texture2D[] neck;
	public Sprite[] cenario;
	public Material neckMat;

	public Image backGround;

	public BannerView bannerView;

	// Use this for initialization
	void Start () {
		// "Neck" must be a valid index into neck or this throws.
		neckMat.SetTexture("_MainTex",neck[PlayerPrefs.GetInt("Neck")]);
		backGround.sprite = cenario[PlayerPrefs.GetInt("Cenario")];
	}

	void RequestBanner(){

			string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		// The banner is placed at the top of the screen.
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);

	}
	public void HideBanner(){
	}
}
