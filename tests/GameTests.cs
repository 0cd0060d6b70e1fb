/*
 * Drives the game's scripts through the example's scenes and command lines, checking panels,
 * preferences, coins, scores and files after each step. Each test begins from Host.Reset and a
 * freshly built main menu, with a temporary folder as the data path for ranking files. Program.Run
 * runs one frame after every command, or, for wait, one frame per 0.02 seconds. The engine's state
 * is static and shared, which is why tests must not run in parallel and why each one resets it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What a player does in the game, each through the example's scenes and commands, from a new install.
/// </summary>
public class GameTests : IDisposable {

	/// <summary>
	/// A new folder per test holds the ranking files, and Dispose deletes it with everything in it.
	/// </summary>
	readonly string folder = Directory.CreateTempSubdirectory().FullName;
	readonly StringWriter output = new StringWriter();

	public GameTests(){
		// The invariant culture fixes number formats, so a price of 1500 reads as "1,500".
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Console output is captured, so a test can check what the game printed, such as the
		// leaderboard line.
		Console.SetOut(output);
		// Clears objects, preferences, sign-in, scores, opened addresses and axes left by an
		// earlier test, and makes videos ready and finished again.
		Host.Reset();
		Host.PersistentDataPath = folder;
		Scenes.Register();
		// Load builds the scene at the end of its one frame, so Start has not run yet; the next
		// frame, from Host.Frame or any command, runs it.
		Host.Load("MainMenu");
	}

	public void Dispose(){ Directory.Delete(folder, true); }

	/// <summary>
	/// Ranking files are named by song, so song 0's is ranking0.txt in the test folder.
	/// </summary>
	string Ranking(int song){ return folder + "/ranking" + song + ".txt"; }
	static void Run(params string[] lines){
		foreach(string line in lines)
			Program.Run(line);
	}
	/// <summary>
	/// Throws a NullReferenceException when no object has that name.
	/// </summary>
	static Transform Find(string name){ return Program.Find(name).transform; }
	static bool Shown(string name){ return Find(name).gameObject.activeInHierarchy; }
	static string Text(Transform t){ return t.GetComponent<Text>().text; }
	/// <summary>
	/// A results line's child 1 is its Value text, since Label is child 0.
	/// </summary>
	static string Value(string line){ return Text(Find(line).GetChild(1)); }
	static string Coins(){ return Text(Find("Coins")); }
	/// <summary>
	/// Root objects that are active themselves, in the order they were created.
	/// </summary>
	static string[] Open(){ return Host.Objects.Where(go => go.transform.parent == null && go.activeSelf).Select(go => go.name).ToArray(); }
	/// <summary>
	/// Sets up a finished song, then reloads the menu to show its results. "pref LastSong Song 0"
	/// stores the string "Song 0", because the rest of the line does not parse as a number, while
	/// the numeric prefs are stored as floats.
	/// </summary>
	void Results(string percentage){
		Run("pref End 1", "pref LastSong Song 0", "pref Pontos 1200", "pref NotesHit 5", "pref NotesMissed 2", "pref Percentage " + percentage);
		Host.Load("MainMenu");
	}

	[Fact]
	public void StartUpShowsTheTitleAndTheStoredBalance(){
		// This first frame runs Start, which signs the player in.
		Host.Frame();
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(new[] { "Manager", "Title", "Fire", "Audio", "Coins" }, Open());
		Assert.Equal("0", Coins());
	}

	[Fact]
	public void TestFlagGivesAFreshInstallItsCoinsButKeepsAStoredBalance(){
		// The flag must be set before the first frame, because Start reads it.
		Find("Manager").GetComponent<CoinsManager>().test = true;
		Host.Frame();
		Assert.Equal("999999", Coins());
		PlayerPrefs.SetInt("TotalCoins", 30);
		// The reload shows that a stored balance of 30 wins over the flag.
		Host.Load("MainMenu");
		Find("Manager").GetComponent<CoinsManager>().test = true;
		Host.Frame();
		Assert.Equal("30", Coins());
	}

	[Fact]
	public void SetUpStoresTheChoicesAndStartsTheSongWithThem(){
		Run("click Manager Iniciar", "click Manager SetMusica 1");
		Assert.True(Shown("Sceneries"));
		Run("click Manager SetCenario 2", "type NameField ana", "click Manager SetName");
		Assert.True(Shown("Necks"));
		Run("click Manager SetNeck 1");
		Assert.Equal("LoadLevel", Host.ActiveScene);
		Assert.Equal(("ANA", 1, 2, 1), (PlayerPrefs.GetString("Nome"), PlayerPrefs.GetInt("Musica"), PlayerPrefs.GetInt("Cenario"), PlayerPrefs.GetInt("Neck")));
		Run("wait 0.1");
		Assert.Equal("GuitarUnity", Host.ActiveScene);
		Assert.Equal("NeckTexture1", Find("Gameplay").GetComponent<GameplayManager>().neckMat.GetTexture("_MainTex").name);
		Assert.Equal("Scenery2", Find("Background").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void AnEmptyNameIsStoredAsNoName(){
		Run("click Manager SetName");
		Assert.Equal("NO NAME", PlayerPrefs.GetString("Nome"));
	}

	[Fact]
	public void BackContinueAndEscapeMoveBetweenPanels(){
		Run("click Manager Iniciar", "click Manager SetMusica 0", "click Manager Back");
		Assert.True(Shown("Songs") && Shown("Back"));
		Run("click Manager Back");
		Assert.True(Shown("Title") && !Shown("Back"));
		Run("click Manager Continuar", "click Manager SetMusica 0", "key Escape");
		Assert.Equal(new[] { "Manager", "Title", "Fire", "Audio", "Coins" }, Open());
	}

	[Fact]
	public void RedGoesBackOnePanelAPressWithinTheFirstFour(){
		// Holding Red at 1 through 25 frames backs up only one panel: each further press needs the
		// axis back at 0 first.
		Run("click Manager Iniciar", "click Manager SetMusica 0", "axis Red 1", "wait 0.5");
		Assert.True(Shown("Songs"));
		Run("axis Red 0", "axis Red 1", "axis Red 0", "axis Red 1");
		Assert.True(Shown("Title"));
		Run(Enumerable.Repeat("click Manager SetName", 6).Append("axis Red 0").Append("axis Red 1").ToArray());
		Assert.True(Shown("Name"));
	}

	[Fact]
	public void ABetterResultIsStoredAndReported(){
		Results("80");
		Assert.True(Shown("Results") && !Shown("Fire") && !Shown("Audio"));
		// The better result is stored as the song's best percentage, its points are reported to
		// leaderboard0, and End is cleared to 0.
		Assert.Equal((80, 1200L, 0f), (PlayerPrefs.GetInt("percent0"), Host.Scores["leaderboard0"], PlayerPrefs.GetFloat("End")));
	}

	[Fact]
	public void AWorseResultChangesNothing(){
		PlayerPrefs.SetInt("percent0", 90);
		Results("80");
		Assert.Equal(90, PlayerPrefs.GetInt("percent0"));
		Assert.Empty(Host.Scores);
	}

	[Fact]
	public void ResultsCountUpAndPayACoinAHit(){
		Results("70");
		string[] points = new string[0], coins = new string[0];
		// 300 frames are six seconds; only changes are recorded, so each array lists the distinct
		// values in order.
		for(int frame = 0; frame < 300; frame++){
			Host.Frame();
			if(points.LastOrDefault() != Value("Points"))
				points = points.Append(Value("Points")).ToArray();
			if(coins.LastOrDefault() != Coins())
				coins = coins.Append(Coins()).ToArray();
		}
		// Points starts empty, then counts up in steps of 500 before landing on 1200.
		Assert.Equal(new[] { "", "500", "1000", "1200" }, points);
		// Five hits pay one coin each, one at a time.
		Assert.Equal(new[] { "0", "1", "2", "3", "4", "5" }, coins);
		Assert.Equal(("Song 0", "5", "2", "70%"), (Text(Find("SongName")), Value("Hits"), Value("Misses"), Value("Percent")));
		Assert.Equal(5, PlayerPrefs.GetInt("TotalCoins"));
		Assert.True(Shown("Fire") && Shown("Audio") && Shown("Continue"));
	}

	[Fact]
	public void AFinishedVideoPaysAndShowsTheReward(){
		// Reset left the video ready and Finished, which pays 200 coins.
		Run("click Manager OpenVideo");
		Assert.Equal("200", Coins());
		Assert.True(Shown("Reward"));
		Run("click Manager CloseWindow Reward");
		Assert.False(Shown("Video"));
	}

	[Fact]
	public void ASkippedOrMissingVideoPaysNothing(){
		Run("video skipped", "click Manager OpenVideo");
		Assert.False(Shown("Video"));
		// "none" makes the video not ready; any result other than skipped or failed falls back to
		// Finished.
		Run("video none", "click Manager OpenVideo");
		Assert.True(Shown("NoVideo"));
		Assert.Equal("0", Coins());
	}

	[Fact]
	public void BuyingUnlocksOnceAndTooFewCoinsOpenTheBuyCoinsPopup(){
		PlayerPrefs.SetInt("percent0", 80);
		// The short wait lets the shop fill its items; the 80% stored as best shows on song 0's
		// Best text.
		Run("click Manager OpenVideo", "click Manager OpenShop", "wait 0.2");
		Assert.Equal(("200", "1,500", "80%"), (Text(Find("Song1").GetChild(2)), Text(Find("Song2").GetChild(2)), Text(Find("Best"))));
		Run("click Song1 Desbloquear");
		// Paying the 200 coins brings the balance to 0 and hides Song1's price, child 2.
		Assert.True(Coins() == "0" && !Find("Song1").GetChild(2).gameObject.activeSelf);
		Run("click Manager OpenVideo", "click Song1 Desbloquear");
		Assert.Equal("200", Coins());
		Run("click Song2 Desbloquear");
		Assert.True(Shown("BuyCoins") && Coins() == "200");
		Run("click Manager CloseComprarMoedas");
		Assert.False(Shown("BuyCoins"));
		// After the popup is closed, a purchase that is too dear opens it again, and OpenShop on
		// CoinsManager closes it while showing the shop.
		Run("click Song2 Desbloquear");
		Run("click Manager CoinsManager.OpenShop");
		Assert.True(Shown("Shop") && !Shown("BuyCoins"));
		// After a reload, the unlock comes back from the stored preferences: State's Open child
		// shows and the price stays hidden.
		Host.Load("MainMenu");
		Run("click Manager OpenShop", "wait 0.2");
		Assert.True(Find("Song1").GetChild(4).GetChild(0).gameObject.activeSelf);
		Assert.False(Find("Song1").GetChild(2).gameObject.activeSelf);
		Run("click Manager CloseShop");
		Assert.True(Shown("Title") && !Shown("Shop"));
	}

	[Fact]
	public void CreditsOpenTheirAddresses(){
		Run("click Manager OpenCreditos");
		Assert.True(Shown("Credits") && Shown("CloseCredits"));
		Run("click Credits OpenURL 1");
		Assert.Equal(Find("Credits").GetComponent<Creditos>().URLs[1], Host.OpenedUrls.Single());
		Run("click Manager CloseCreditos");
		Assert.True(Shown("Title") && !Shown("Credits"));
	}

	[Fact]
	public void LeaderboardNeedsASignedInPlayer(){
		Run("click Manager ShowLeaderboard");
		Assert.True(Shown("AuthFailed"));
		Run("click Manager CloseAuth", "click Manager ShowLeaderboard");
		Assert.False(Shown("AuthFailed"));
		Assert.Contains("Leaderboard", output.ToString());
	}

	[Fact]
	public void SaveAddsTheResultToTheSongsRanking(){
		Run("type NameField ana", "click Manager SetName");
		Results("70");
		Run("click Manager Save", "click Manager ShowRanking");
		// A ranking line holds name, score and percentage joined by '*'.
		Assert.Equal("ANA*1200*70\n", File.ReadAllText(Ranking(0)));
		Assert.Equal(new[] { "ANA", "1200", "70%" }, Enumerable.Range(0, 3).Select(i => Text(Find("RankingContent0").GetChild(0).GetChild(i))));
	}

	[Fact]
	public void RankingListsHighestFirstAndTurnsBetweenSongs(){
		// Entries are stored low first, so the list must sort by score and show HIGH first.
		File.WriteAllText(Ranking(0), "LOW*100*40\nHIGH*300*90\n");
		Run("click Manager ShowRanking");
		Transform list = Find("RankingContent0");
		Assert.Equal("HIGH", Text(list.GetChild(0).GetChild(0)));
		Assert.Equal("LOW", Text(list.GetChild(1).GetChild(0)));
		Assert.False(Shown("LeftArrow"));
		// Two turns right reach the last song, where the right arrow hides.
		Run("click Ranking Right", "click Ranking Right");
		Assert.True(Shown("RankingList2") && Shown("LeftArrow") && !Shown("RightArrow"));
		Run("click Ranking Left");
		Assert.True(Shown("RankingList1") && Shown("RightArrow"));
		// Twenty seconds with no click bring the ranking back to song 0.
		Run("wait 10", "wait 10");
		Assert.True(Shown("RankingList0") && !Shown("LeftArrow") && Shown("RightArrow"));
	}

	[Fact]
	public void KeysMoveTheHighlightAndReturnStarts(){
		Run("key DownArrow");
		Assert.True(Find("OptionsEntry").GetComponent<Image>().enabled && !Find("PlayEntry").GetComponent<Image>().enabled);
		// Return on the options entry leaves the title shown, while on the play entry it opens
		// Songs.
		Run("key Return");
		Assert.True(Shown("Title"));
		Run("key UpArrow", "key Return");
		Assert.True(Shown("Songs"));
	}

	[Fact]
	public void PauseMenuPausesResumesRestartsAndLeaves(){
		Host.Load("GuitarUnity");
		Run("click PauseMenu Pause");
		Assert.False(Find("Song").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(RenderMode.ScreenSpaceOverlay, Find("Canvas").GetComponent<Canvas>().renderMode);
		Assert.True(Shown("PausePanel"));
		Run("click PauseMenu Continuar");
		Assert.True(Find("Song").GetComponent<AudioSource>().isPlaying && !Shown("PausePanel"));
		Run("click PauseMenu Restart");
		Assert.Equal("LoadLevel", Host.ActiveScene);
		// A wait of 0.02 is one frame, enough for LoadLevel to open the next scene.
		Run("wait 0.02");
		Assert.Equal("GuitarUnity", Host.ActiveScene);
		Run("click PauseMenu Sair", "wait 0.02");
		Assert.Equal("MainMenu", Host.ActiveScene);
	}

	[Fact]
	public void LoadLevelOpensTheNamedScene(){
		// LoadLevel opens the scene named by this preference.
		Run("pref loadLevel GuitarUnity");
		Host.Load("LoadLevel");
		Run("wait 0.02");
		Assert.Equal("GuitarUnity", Host.ActiveScene);
	}
}
