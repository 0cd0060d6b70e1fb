using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Stubs;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the main menu, then reads a player's commands from standard input,
/// one a line, runs a frame after each and prints the active scene's tree.
/// </summary>
public static class Program {

	public static void Main(){
		Scenes.Register();
		Host.Load("MainMenu");
		Host.Frame();
		Print();
		string line;
		while((line = Console.ReadLine()) != null){
			if(line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line);
			Run(line);
			Print();
		}
	}

	public static GameObject Find(string name){
		return Host.Objects.FirstOrDefault(go => go.name == name);
	}

	/// <summary>Carries out one command: click, type, key, axis, wait, pref or video.</summary>
	public static void Run(string line){
		string[] words = line.Trim().Split(' ', 3);
		string rest = words.Length > 2 ? words[2] : string.Empty;
		switch(words[0]){
		case "click":
			Click(words[1], rest.Split(' '));
			break;
		case "type":
			Find(words[1]).GetComponent<InputField>().text = rest;
			break;
		case "key":
			Host.Press(Enum.Parse<KeyCode>(words[1]));
			break;
		case "axis":
			Host.Axis(words[1], float.Parse(rest, CultureInfo.InvariantCulture));
			break;
		case "wait":
			Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			return;
		case "pref":
			if(float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
				PlayerPrefs.SetFloat(words[1], number);
			else
				PlayerPrefs.SetString(words[1], rest);
			break;
		case "video":
			Host.Video(words[1] != "none", Enum.TryParse(words[1], true, out ShowResult result) ? result : ShowResult.Finished);
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
		Host.Frame();
	}

	/// <summary>
	/// Calls a public method on a component of the object, as a button would; the method may be named as
	/// Component.Method where two components of the object have it.
	/// </summary>
	static void Click(string objectName, string[] words){
		GameObject go = Find(objectName);
		object[] args = words.Skip(1).Select(arg => int.TryParse(arg, out int n) ? n : (object)Find(arg)?.transform).ToArray();
		MethodInfo method = go == null ? null : Host.Components(go).SelectMany(c => c.GetType().GetMethods())
			.FirstOrDefault(m => (m.Name == words[0] || m.DeclaringType.Name + "." + m.Name == words[0]) && m.GetParameters().Length == args.Length);
		if(method == null)
			Console.WriteLine("no object " + objectName + " with a method " + string.Join(" ", words));
		else
			try {
				method.Invoke(Host.Components(go).First(method.DeclaringType.IsInstanceOfType), args);
			} catch(TargetInvocationException e){
				Console.WriteLine("Error: " + e.InnerException);
			}
	}

	static void Print(){
		Console.WriteLine("scene " + Host.ActiveScene);
		foreach(GameObject go in Host.Objects.Where(go => go.transform.parent == null))
			Print(go.transform, "  ");
	}
	static void Print(Transform t, string indent){
		if(!t.gameObject.activeSelf)
			return;
		Console.WriteLine(indent + t.name + string.Concat(Host.Components(t.gameObject).Select(c => c switch {
			Behaviour { enabled: false } => " disabled",
			Text text => " \"" + text.text + "\"",
			InputField field => " \"" + field.text + "\"",
			Slider slider => " value " + slider.value,
			Image { sprite: not null } image => " sprite " + image.sprite.name,
			Canvas canvas => " " + canvas.renderMode,
			SongPlayer song => song.GetComponent<AudioSource>().isPlaying ? " playing" : " paused",
			GameplayManager gameplay => " neck " + gameplay.neckMat.GetTexture("_MainTex")?.name,
			_ => string.Empty })));
		for(int i = 0; i < t.childCount; i++)
			Print(t.GetChild(i), indent + "  ");
	}
}
