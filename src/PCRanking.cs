using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

/// <summary>
/// Local ranking screen: one panel, list, content and ranking file per song, rotated every 10
/// seconds.
/// </summary>
public class PCRanking : MonoBehaviour {

	public int index;
	public Transform[] panel;
	public Transform[] list;
	public Transform[] seta;
	public string[] rankings;
	public Transform cell;

	public Transform[] content;
	public string[] item;

	public class Item
	{
		public string name;
		public int score;
		public string percent;
	}

	public void Right(){
		index++;
		CheckIndex();
		Change();
	}
	public void Left(){
		index--;
		CheckIndex();
		Change();
	}

	void CheckIndex(){
		// Kept within the panel range; the left arrow is hidden at the first panel and the right
		// arrow at the last, each showing the other arrow.
		index = Mathf.Clamp(index,0,panel.Length - 1);
		if(index == 0){
			seta[0].gameObject.SetActive(false);
			seta[1].gameObject.SetActive(true);
		}else if(index == panel.Length - 1){
			seta[1].gameObject.SetActive(false);
			seta[0].gameObject.SetActive(true);
		}else{
			seta[0].gameObject.SetActive(true);
			seta[1].gameObject.SetActive(true);
        }
        
    }

	public void Change(){
		for(int i=0;i<panel.Length;i++){
			panel[i].gameObject.SetActive(false);
			list[i].gameObject.SetActive(false);
		}
		panel[index].gameObject.SetActive(true);
		list[index].gameObject.SetActive(true);
		
		// Restarts the 10 second timer so that a manual change is not followed at once by an
		// automatic one.
		CancelInvoke();
		InvokeRepeating("Cicle",10,10);
	}
	void Cicle(){
		index++;
		// Wraps from the last panel back to the first and shows the right arrow again.
		if(index > panel.Length-1){
			index = 0;
			seta[1].gameObject.SetActive(true);
		}
		CheckIndex();
		Change();
	}
	void OnEnable(){
		InvokeRepeating("Cicle",10,10);

		EraseRankings();
		FillRankings();
	}
	void EraseRankings(){
		for(int i=0;i<content.Length;i++){
			for(int j=0;j<content[i].childCount;j++)
				Destroy (content[i].GetChild(j).gameObject);
		}
	}
	void FillRankings(){
		for(int i=0;i<rankings.Length;i++){

			// Ranking files are kept in Application.persistentDataPath, which a built game can write;
			// a song with no file yet has an empty ranking.
			string path = Application.persistentDataPath + "/" + rankings[i]+".txt";
			if(!System.IO.File.Exists(path))
				continue;
			System.IO.StreamReader reader = new System.IO.StreamReader(path);
			string file = reader.ReadToEnd();
			reader.Close();
			if(!file.Equals(string.Empty)){
			item = file.Split(new string[]{"\n"},StringSplitOptions.None);
			// Every line ends in "\n", so Split leaves one empty last entry, which is dropped
			// here.
			Item[] entries = new Item[item.Length-1];

			for(int j=0;j<item.Length-1;j++){
				// Each line is name*score*percent; a line with fewer fields or a score that is not
				// a number throws.
				string[] values = item[j].Split(new string[]{"*"},StringSplitOptions.None);
				entries[j] = new Item{name = values[0],score = int.Parse(values[1]),percent = values[2]};
			}

			// OrderByDescending keeps file order among equal scores.
			var orderedItems = entries.OrderByDescending(x => x.score);

			foreach (Item entry in orderedItems){
				Transform row = Instantiate(cell);
				row.parent = content[i];
				row.localScale = Vector3.one;
				row.GetChild(0).GetComponent<Text>().text = entry.name;
				row.GetChild(1).GetComponent<Text>().text = string.Empty + entry.score;
				row.GetChild(2).GetComponent<Text>().text = entry.percent + "%";

			}
			}
		}
	}
	public void Save(){
		string filePath = Application.persistentDataPath + "/" + rankings[PlayerPrefs.GetInt("Musica")]+".txt";
			
			string text = System.IO.File.Exists(filePath) ? System.IO.File.ReadAllText(filePath) : string.Empty;
			// Adds one line in the same name*score*percent format that FillRankings parses; a "*" or
			// line break in the name would split it, so each becomes a space.
			text += PlayerPrefs.GetString("Nome").Replace("*"," ").Replace("\n"," ");
			text += "*" + (int)PlayerPrefs.GetFloat("Pontos");
			text += "*" + PlayerPrefs.GetFloat("Percentage") + "\n";
			
			System.IO.File.WriteAllText(filePath, text);
	}

}
