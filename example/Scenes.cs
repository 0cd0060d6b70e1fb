/*
 * Builds each scene by name for the host, which runs the builder at the end of the frame that
 * asked for the scene. MainMenu wires one Manager object holding ButtonsManager, PCVersionManager
 * and CoinsManager to panels, popups, shop items, result lines and the ranking, mostly through
 * Make and Add, which create objects under a parent with a given active state. GuitarUnity links a
 * GameplayManager, a playing song and a PauseMenu. Only the first panel, list or title of each
 * group starts active, and the scripts switch the rest on.
 */
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three scenes that the scripts load by name, built in code with the objects, components and
/// inspector values that their scene files would hold; the art is left blank.
/// </summary>
public static class Scenes {

	public const int Songs = 3, Sceneries = 3, Necks = 2;

	public static void Register(){
		Host.Scene("MainMenu", MainMenu);
		// The LoadLevel scene holds only a LoadLevel component, which reads from preferences which
		// scene to open next.
		Host.Scene("LoadLevel", () => new GameObject("Loader").AddComponent<LoadLevel>());
		Host.Scene("GuitarUnity", GuitarUnity);
	}

	static Transform Make(string name, Transform parent = null, bool active = true){
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go.transform;
	}
	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() {
		return Make(name, parent, active).gameObject.AddComponent<T>();
	}

	static void MainMenu(){
		GameObject manager = new GameObject("Manager");
		ButtonsManager bm = manager.AddComponent<ButtonsManager>();
		PCVersionManager pc = manager.AddComponent<PCVersionManager>();
		CoinsManager cm = bm.coins = manager.AddComponent<CoinsManager>();
		string[] panels = { "Title", "Songs", "Sceneries", "Name", "Necks", "Results", "Credits", "Ranking" };
		// Only Title, at index 0, starts active; the helpers below reach the Name, Results,
		// Credits and Ranking panels as panel[3], [5], [6] and [7], so the order of this array
		// must not change.
		bm.panel = panels.Select((name, i) => Make(name, null, i == 0)).ToArray();
		// One leaderboard key per song, "leaderboard0" to "leaderboard2", indexed by the song's
		// number.
		bm.musicaKey = Enumerable.Range(0, Songs).Select(i => "leaderboard" + i).ToArray();
		pc.highlight = Make("Highlight", bm.panel[0]);
		Add<Image>("PlayEntry", pc.highlight);
		Add<Image>("OptionsEntry", pc.highlight);
		bm.nome = Add<InputField>("NameField", bm.panel[3]);
		bm.backButton = Make("Back", null, false);
		bm.closeShop = Make("CloseShop", null, false);
		bm.closeCreditos = Make("CloseCredits", null, false);
		bm.fire = Make("Fire");
		bm.audio = Make("Audio");
		bm.video = Make("Video", null, false);
		Make("Reward", bm.video, false);
		Make("NoVideo", bm.video, false);
		bm.authFailed = Make("AuthFailed", null, false);
		cm.comprarMoedas = Make("BuyCoins", null, false);
		cm.label = Add<Text>("Coins");
		cm.bm = bm;
		cm.shop = bm.shop = Make("Shop", null, false);
		Transform songItems = Make("SongItems", bm.shop), neckItems = Make("NeckItems", bm.shop);
		// The number of prices must equal Songs and Necks, or the loops below run past the arrays;
		// a price of 0 makes that item start unlocked.
		int[] songPrices = { 0, 200, 1500 }, neckPrices = { 0, 300 };
		for(int i = 0; i < Songs; i++)
			Item(songItems, "Song" + i, songPrices[i], true, bm, cm);
		for(int i = 0; i < Necks; i++)
			Item(neckItems, "Neck" + i, neckPrices[i], false, bm, cm);
		bm.panel[6].gameObject.AddComponent<Creditos>().URLs = new[] { "https://example.com/music", "https://example.com/art" };
		Results(bm, cm);
		Ranking(bm);
	}

	/// <summary>A shop entry with the children that ItemData reaches by index; the first of each list is unlocked.</summary>
	static void Item(Transform list, string name, int price, bool musica, ButtonsManager bm, CoinsManager cm){
		// The children are made in a fixed order: Icon 0, Frame 1, Price 2, Progress 3, State 4
		// and Complete 5.
		Transform item = Make(name, list);
		item.gameObject.AddComponent<Image>();
		ItemData data = item.gameObject.AddComponent<ItemData>();
		data.coins = price;
		data.unlocked = price == 0;
		data.musica = musica;
		data.neck = !musica;
		data.prefsAux = musica ? "musica" : "neck";
		data.unlockedColor = new Color(0, 1, 0, 1);
		data.bm = bm;
		data.cm = cm;
		Add<Image>("Icon", item);
		Add<Image>("Mark", Make("Frame", item));
		Add<Text>("Price", item);
		// Necks get a Progress child too, only inactive, so that State stays at index 4 for both
		// kinds of item.
		Transform progress = Add<Slider>("Progress", item, musica).transform;
		Make("Background", progress);
		Make("Fill", progress);
		Add<Text>("Best", progress);
		Transform state = Make("State", item);
		// Open and Locked mirror the unlocked flag, so exactly one of them shows at first.
		Make("Open", state, data.unlocked);
		Make("Locked", state, !data.unlocked);
		Make("Complete", item, false);
	}

	static void Results(ButtonsManager bm, CoinsManager cm){
		Transform results = bm.panel[5];
		results.gameObject.AddComponent<AudioSource>();
		EndMenu end = results.gameObject.AddComponent<EndMenu>();
		end.nome = Add<Text>("SongName", results);
		Transform lines = Make("Lines", results);
		lines.gameObject.AddComponent<AudioSource>();
		// Each line's prefs key names the preference its value is read from, such as Pontos for
		// Points.
		ResultItem points = Line(lines, "Points", "Pontos"), hits = Line(lines, "Hits", "NotesHit");
		ResultItem misses = Line(lines, "Misses", "NotesMissed"), percent = Line(lines, "Percent", "Percentage");
		points.pontos = true;
		// Points waits 0.1 between steps instead of the 0.02 that Line gives every line.
		points.delay = 0.1f;
		hits.acertos = true;
		hits.coins = cm;
		percent.percent = true;
		percent.fogo = bm.fire;
		percent.audio = bm.audio;
		percent.continuar = Make("Continue", results, false);
		// The next links chain the lines Points, Hits, Misses, Percent; the Percent line ends the
		// chain and holds the fire, audio and Continue objects.
		points.next = hits.transform;
		hits.next = misses.transform;
		misses.next = percent.transform;
		end.pontosTrf = points.transform;
		end.acertosTrf = hits.transform;
		end.errosTrf = misses.transform;
		end.percentTrf = percent.transform;
	}
	static ResultItem Line(Transform lines, string name, string prefs){
		// Lines start inactive: activating one sends OnEnable to its AppearAnimation, which calls
		// Begin and starts that line.
		Transform line = Make(name, lines, false);
		line.gameObject.AddComponent<AudioSource>();
		line.gameObject.AddComponent<AppearAnimation>();
		ResultItem item = line.gameObject.AddComponent<ResultItem>();
		item.prefs = prefs;
		item.delay = 0.02f;
		Add<Text>("Label", line).text = name;
		Add<Text>("Value", line);
		Make("Coin", line, false);
		return item;
	}

	static void Ranking(ButtonsManager bm){
		PCRanking ranking = bm.ranking = bm.panel[7].gameObject.AddComponent<PCRanking>();
		Transform panel = bm.panel[7];
		ranking.rankings = Enumerable.Range(0, Songs).Select(i => "ranking" + i).ToArray();
		// Titles and lists are one per song, and only song 0's are active, matching a ranking that
		// opens on the first song.
		ranking.panel = Enumerable.Range(0, Songs).Select(i => Make("RankingTitle" + i, panel, i == 0)).ToArray();
		ranking.list = Enumerable.Range(0, Songs).Select(i => Make("RankingList" + i, panel, i == 0)).ToArray();
		ranking.content = ranking.list.Select((list, i) => Make("RankingContent" + i, list)).ToArray();
		// The left arrow starts hidden because there is no song before song 0.
		ranking.seta = new[] { Make("LeftArrow", panel, false), Make("RightArrow", panel) };
		// The cell template sits under an inactive root, so it never shows; its Player, Score and
		// Percentage texts are children 0, 1 and 2 of every copy.
		ranking.cell = Make("Cell", Make("Prefabs", null, false));
		Add<Text>("Player", ranking.cell);
		Add<Text>("Score", ranking.cell);
		Add<Text>("Percentage", ranking.cell);
	}

	static void GuitarUnity(){
		GameplayManager gpm = new GameObject("Gameplay").AddComponent<GameplayManager>();
		// Textures and sprites are named by index, so the selected neck and scenery can be seen by
		// name, such as NeckTexture1 for neck 1.
		gpm.neck = Enumerable.Range(0, Necks).Select(i => new Texture2D { name = "NeckTexture" + i }).ToArray();
		gpm.cenario = Enumerable.Range(0, Sceneries).Select(i => new Sprite { name = "Scenery" + i }).ToArray();
		gpm.neckMat = new Material { name = "NeckMaterial" };
		Canvas canvas = new GameObject("Canvas").AddComponent<Canvas>();
		gpm.backGround = Add<Image>("Background", canvas.transform);
		GameObject song = new GameObject("Song");
		// The song's source is playing from the moment the scene is built, so pausing has
		// something to stop.
		song.AddComponent<AudioSource>().Play();
		PauseMenu pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
		pause.songPlayer = song.AddComponent<SongPlayer>();
		pause.guitarGp = new GameObject("Guitar").AddComponent<GuitarGameplay>();
		pause.guitar = new Transform[0];
		pause.gpm = gpm;
		pause.canvas = canvas;
		pause.pauseMenu = Make("PausePanel", canvas.transform, false);
	}
}

/// <summary>Stands in for a results line's appearing animation, whose closing event calls Begin().</summary>
public class AppearAnimation : MonoBehaviour {
	/// <summary>
	/// Makes enabling a results line start its count at once, with no animation frames in between.
	/// </summary>
	void OnEnable(){
		GetComponent<ResultItem>().Begin();
	}
}
