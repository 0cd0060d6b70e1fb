/*
 * Runs the main menu as a sequence of panels: panelIndex picks the entry of panel that is shown,
 * and SelectPanel hides every entry before showing one. Iniciar, SetCenario, SetMusica and SetName
 * each step forward by one. SetNeck then writes the chosen scenery, song and neck to PlayerPrefs
 * and loads the loading scene, which reads "loadLevel". On enable, an "End" flag makes it show the
 * results panel, keep each song's best percentage and report the score to the signed-in social
 * user. Rewarded videos add coins through CoinsManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;

using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class ButtonsManager : MonoBehaviour {
	
	bool end;
	public int[] choice = new int[3];
	public Transform[] panel;
	int panelIndex;
	int musica,neck,cenario;
	public string[] musicaKey;
	public string[] musicaKeyiOS;
	public Transform backButton;
	public Transform closeShop;
	public Transform closeCreditos;
	public Transform fire, audio;
	public Transform shop;
	public Transform musicaPanel,neckPanel;
	
	string removeads = "removerads";
	string coinpack1 = "coinpack1";
	private RewardBasedVideoAd rewardBasedVideo;

	public CoinsManager coins;
	public Transform video;
	public Transform authFailed;

	public Text status;
	public InputField nome;
	public PCRanking ranking;

	bool back;

	void Start(){
        GooglePlayGames.PlayGamesPlatform.Activate();
		Social.localUser.Authenticate ((bool success) => {

		});
	}
	void OnEnable(){
		// The flag is cleared at once, so a later enable takes the else branch unless the flag is
		// set to 1 again.
		if(PlayerPrefs.GetFloat("End") == 1){
			PlayerPrefs.SetFloat("End",0);
			SelectPanel(panel[5]);
			fire.gameObject.SetActive(false);
			audio.gameObject.SetActive(false);
			// With panelIndex at 1, a following Back steps to 0 and shows panel 0 with the back
			// button hidden.
			panelIndex = 1;
			// Each song's best percentage lives under "percent" plus its index; for example, song
			// 2 uses "percent2". ItemData.SetPercent reads the same key.
			string key = "percent" + PlayerPrefs.GetInt("Musica");
			int percent = PlayerPrefs.GetInt(key);
			int percEnd = (int)PlayerPrefs.GetFloat("Percentage");
			// Only a strictly higher percentage replaces the stored best and sends a score. An
			// equal or lower one leaves both untouched.
			if(percEnd > percent){
				PlayerPrefs.SetInt(key,(int)PlayerPrefs.GetFloat("Percentage"));

				// The song index picks the leaderboard id from musicaKey, so every saved "Musica"
				// value must be within that array.
				string id = musicaKey[PlayerPrefs.GetInt("Musica")];

				int pontos = (int)PlayerPrefs.GetFloat("Pontos");

				if(Social.localUser.authenticated)
					Social.ReportScore (pontos, id, (bool success) => {
					});
			}
		}else{
			panelIndex = 0;
			fire.gameObject.SetActive(true);
			backButton.gameObject.SetActive(false);
		}
	}

	void RequestRewardBasedVideo(){
		string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
		
		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;

		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the rewarded video ad with the request.
		this.rewardBasedVideo.LoadAd(request, adUnitId);
	}

	/// <summary>
	/// The reward amount is truncated to int and added to the balance. Child 0 of the video panel
	/// is the same child HandleShowResult shows on Finished.
	/// </summary>
	void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
	{
		video.gameObject.SetActive(true);
		video.GetChild(0).gameObject.SetActive(true);
		coins.UpdateValue((int)args.Amount);
    }

	/// <summary>
	/// Both the window and its parent are hidden.
	/// </summary>
	public void CloseWindow(Transform window){
		window.gameObject.SetActive(false);
		window.parent.gameObject.SetActive(false);
	}
	public void OpenVideo(){
		// If the zone is not ready, no ad plays and child 1 of the video panel is shown instead.
		if(Advertisement.IsReady("rewardedVideoZone")){
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResult;
			Advertisement.Show ("rewardedVideoZone",options);
        }else{
			video.gameObject.SetActive(true);
			video.GetChild(1).gameObject.SetActive(true);
        }
	}
	void HandleShowResult (ShowResult result) {
		switch (result) {
		// Only Finished pays out, a fixed 200 coins. Skipped and Failed just log.
		case ShowResult.Finished:
				video.gameObject.SetActive(true);
				video.GetChild(0).gameObject.SetActive(true);
				coins.UpdateValue(200);
				Debug.Log("Video completed. Offer a reward to the player.");
				break;
				
			case ShowResult.Skipped:
				Debug.LogWarning("Video was skipped.");
				break;
				
			case ShowResult.Failed:
				Debug.LogError("Video failed to show.");
				break;
		}
	}
	public void Continuar(){
		panelIndex = 1;
		backButton.gameObject.SetActive(true);
		SelectPanel(panel[panelIndex]);
	}
	void CloseAll(){
		for(int i=0;i<panel.Length;i++){
			panel[i].gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Every entry of panel is hidden first, so the passed transform is the only visible one among
	/// them.
	/// </summary>
	public void SelectPanel(Transform panel){
		CloseAll();
		panel.gameObject.SetActive(true);
	}
	/// <summary>
	/// The choice stays in the field and is persisted only when SetNeck runs. If SetMusica never
	/// ran, 0 is written.
	/// </summary>
	public void SetMusica(int index){
		musica = index;
		panelIndex++;
		SelectPanel(panel[panelIndex]);
	}
	
	public void SetNeck(int index){
		neck = index;
		// SetNeck is the last choice, so all three selections are saved here together.
		PlayerPrefs.SetInt("Cenario",cenario);
		PlayerPrefs.SetInt("Musica",musica);
		PlayerPrefs.SetInt("Neck",neck);
		PlayerPrefs.SetString("loadLevel","GuitarUnity");

        // The loading scene takes its target from "loadLevel", here GuitarUnity.
        SceneManager.LoadScene("LoadLevel");
        SceneManager.LoadScene("LoadLevel");
	}

	public void SetName(){
		// An empty name becomes "NO NAME". The name is stored upper-cased under "Nome", which
		// PCRanking.Save writes into the ranking file.
		if(nome.text.Equals(string.Empty))
			nome.text = "NO NAME";
		PlayerPrefs.SetString("Nome",nome.text.ToUpper());
		panelIndex++;
		SelectPanel(panel[panelIndex]);

	}

	public void Save(){
		ranking.Save();
	}
	public void SetCenario(int index){
		panelIndex++;
		SelectPanel(panel[panelIndex]);
		cenario = index;
	}
	public void OpenCreditos(){
		closeCreditos.gameObject.SetActive(true);
		SelectPanel(panel[6]);
	}
	public void CloseCreditos(){
		closeCreditos.gameObject.SetActive(false);
		SelectPanel(panel[0]);
	}
	/// <summary>
	/// The back button is hidden once the first panel is reached.
	/// </summary>
	public void Back(){
		panelIndex--;

		SelectPanel(panel[panelIndex]);

		if(panelIndex == 0)
			backButton.gameObject.SetActive(false);
	}
	public void Iniciar(){
		panelIndex++;
		SelectPanel(panel[panelIndex]);
		backButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// panelIndex is set to 1, so CloseShop computes 1 - 1 = 0, shows panel 0 and hides the back
	/// button.
	/// </summary>
	public void OpenShop(){
		panelIndex = 1;
		closeShop.gameObject.SetActive(true);
		CloseAll();
		shop.gameObject.SetActive(true);
	}
	public void CloseShop(){
		closeShop.gameObject.SetActive(false);
		shop.gameObject.SetActive(false);
		panelIndex--;
		SelectPanel(panel[panelIndex]);
		if(panelIndex == 0)
			backButton.gameObject.SetActive(false);
	}
	public void ShowRanking(){
		CloseAll();
		panel[7].gameObject.SetActive(true);
	}
	public void CloseAuth(){
		authFailed.gameObject.SetActive(false);
	}
	public void ShowLeaderboard(){
		if(Social.localUser.authenticated)
			Social.ShowLeaderboardUI();
		else
			authFailed.gameObject.SetActive(true);
	}
	void OnGUI(){
	}
	void Update(){
		// Escape returns straight to panel 0 from any screen.
		if(Input.GetKeyDown(KeyCode.Escape)){
			backButton.gameObject.SetActive(false);
			panelIndex = 0;
			CloseAll();
			panel[0].gameObject.SetActive(true);
		}

		// The back flag makes a held "Red" input step back only once; the axis must return to 0
		// before the next step. The clamp caps the result at 3, so from the results panel 5 - 1 =
		// 4 becomes panel 3.
		if(Input.GetAxisRaw("Red") == 1 && !back){
			back = true;
			panelIndex--;
			panelIndex = Mathf.Clamp(panelIndex,0,3);
			SelectPanel(panel[panelIndex]);
		}
		if(Input.GetAxisRaw("Red") == 0)
			back = false;
		
	}
}
