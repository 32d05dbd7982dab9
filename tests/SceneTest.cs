using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts the player as the start command does, on a fresh data folder.</summary>
public abstract class SceneTest {
	protected SceneTest () {
		Environment.SetEnvironmentVariable ("DR_DATA_PATH", Directory.CreateTempSubdirectory ().FullName);
		Environment.SetEnvironmentVariable ("DR_OFFLINE", null);
		Player.Start ();
	}

	protected static void Run (params string[] lines) {
		foreach (string line in lines) {
			Player.Run (line);
		}
	}

	protected static void Restart () {
		Player.Quit ();
		Player.Start ();
	}

	protected static GameController Game () {
		Run ("click MenuController LoadScene 1", "frames 1");
		return Get<GameController> ("GameController");
	}

	protected static T Get<T> (string name) { return Player.Find (name).GetComponent<T> (); }
	protected static string Text (string name) { return Get<Text> (name).text; }
	protected static string Sprite (string name) { return Get<Image> (name).sprite?.name; }
	protected static bool Active (string name) { return Player.Find (name).activeInHierarchy; }
	protected static bool Gone (string name) { return !Host.objects.Any (o => o.name == name); }
	protected static int Wallet { get { return PlayerPrefs.GetInt ("wallet"); } }
}
