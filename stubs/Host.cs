// The host side of the stand-in engine: what the example program and the tests use to play the
// engine's part (scenes, frames, the clock, the player's keys and axes, the ad service's answers).
// It is not part of Unity.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace Stubs {
	public static class Host {
		public const double FrameTime = 0.02;

		public static void Scene(string name, Action build){ Engine.scenes[name] = build; }
		public static string ActiveScene { get { return Engine.scene; } }
		public static IEnumerable<GameObject> Objects { get { return Engine.objects; } }
		public static IEnumerable<Component> Components(GameObject go){ return go.components; }
		public static IReadOnlyDictionary<string, long> Scores { get { return Social.scores; } }
		public static IReadOnlyList<string> OpenedUrls { get { return Application.opened; } }
		public static string PersistentDataPath { set { Application.persistentDataPath = value; } }

		/// <summary>Asks for a scene and runs the frame at whose end it is built.</summary>
		public static void Load(string name){
			SceneManager.LoadScene(name);
			Frame();
		}
		public static void Frame(){ Engine.Frame(FrameTime); }
		public static void Wait(double seconds){
			for(int i = 0; i < Math.Round(seconds / FrameTime); i++)
				Frame();
		}
		/// <summary>The key reads as pressed down during the next frame only.</summary>
		public static void Press(KeyCode key){ Engine.keys.Add(key); }
		public static void Axis(string name, float value){ Engine.axes[name] = value; }
		public static void Video(bool ready, ShowResult result){
			Advertisement.ready = ready;
			Advertisement.result = result;
		}
		/// <summary>A new start on a new install: no scene, no preferences, nobody signed in, no scores, no input.</summary>
		public static void Reset(){
			Engine.Clear();
			Engine.loading = null;
			PlayerPrefs.DeleteAll();
			Social.activated = Social.localUser.authenticated = false;
			Social.scores.Clear();
			Application.opened.Clear();
			Engine.axes.Clear();
			Video(true, ShowResult.Finished);
		}
	}
}
