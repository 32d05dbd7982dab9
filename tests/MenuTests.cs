/*
 * Boots the menu scene on a fresh data folder and checks it by clicking MenuController methods and
 * restarting the player. The checks cover first-run defaults, the reward timer, audio muting, the
 * stub sign-in and its buttons, the leaderboard report and window switching.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest {
	[Fact]
	public void BootSetsFirstRunDefaultsAndLaterRunsKeepSavedValues () {
		// A fresh data folder gets a 2000 wallet, car 10, the saved colour text and the
		// Congratulation panel.
		Assert.Equal (2000, Wallet);
		Assert.Equal (10, PlayerPrefs.GetInt ("currentCarID"));
		Assert.Equal ("0.8,0.8,0.8,1", PlayerPrefs.GetString ("currentColor"));
		Assert.Equal (1, PlayerPrefs.GetInt ("onlyButtons"));
		Assert.True (Active ("Congratulation"));
		Assert.True (Active ("RewardButton"));
		Assert.False (Active ("LookSupply"));
		Assert.True (Active ("LoginButton"));
		Assert.False (Active ("CloudButton") || Active ("RankingButton"));
		Assert.False (Get<AudioSource> ("BGMusic").mute);

		// Values saved before a restart win over the defaults; a best of 1234.9 shows as 1234.
		PlayerPrefs.SetInt ("wallet", 50);
		PlayerPrefs.SetFloat ("best", 1234.9f);
		Restart ();
		Assert.False (Active ("Congratulation"));
		Assert.Equal (50, Wallet);
		Assert.Equal ("1234", Text ("Highscore"));
	}

	[Fact]
	public void BootShowsWaitUiAndMutesAudioWhenSaved () {
		// A reward time 30 seconds ahead swaps the reward button for the wait UI, and the mute
		// flag also disables the camera listener.
		PlayerPrefs.SetString ("sysString", DateTime.Now.AddSeconds (30).ToBinary () + "");
		PlayerPrefs.SetInt ("disableAudio", 1);
		Restart ();
		Assert.False (Active ("RewardButton"));
		Assert.True (Active ("LookSupply") && Active ("TimeToNextReward"));
		Assert.True (Get<AudioSource> ("BGMusic").mute);
		Assert.False (Get<AudioListener> ("MainCamera").enabled);
	}

	[Fact]
	public void CarPreviewsOnePerCarRow () {
		Transform point = Player.Find ("PrefabPoint").transform;
		GameObject[] previews = Host.objects.Where (o => o.transform.parent == point).ToArray ();
		Assert.Equal (new[] { "Pickup", "Sedan" }, previews.Select (p => p.name));
		Assert.All (previews, p => Assert.Equal (0.6f, p.transform.localScale.x));
	}

	[Fact]
	public void LoginButtonFollowsTheSignIn () {
		// The stub sign-in succeeds while DR_OFFLINE is unset, and the buttons stay after the menu
		// scene reloads.
		Run ("click MenuController LoginButton");
		Assert.True (Active ("CloudButton") && Active ("RankingButton"));
		Assert.False (Active ("LoginButton"));
		Run ("click MenuController LoadScene 0", "frames 1");
		Assert.True (Active ("CloudButton") && Active ("RankingButton"));

		// With DR_OFFLINE at 1 the sign-in fails and the login button returns.
		Environment.SetEnvironmentVariable ("DR_OFFLINE", "1");
		Run ("click MenuController LoginButton");
		Assert.False (Active ("CloudButton") || Active ("RankingButton"));
		Assert.True (Active ("LoginButton"));
	}

	[Fact]
	public void RankingButtonShowsTheLeaderboardOnlyAfterAReport () {
		PlayerPrefs.SetFloat ("best", 1500.7f);
		// Output is captured because ShowLeaderboardUI writes to the console; before sign-in the
		// button prints nothing.
		var output = new StringWriter ();
		Console.SetOut (output);
		Run ("click MenuController RankingButton");
		Assert.Equal ("", output.ToString ());

		// After sign-in the best of 1500.7 is reported as 1500 and printed.
		Run ("click MenuController LoginButton", "click MenuController RankingButton");
		Assert.Equal (1500, PlayGamesPlatform.Instance.scores["LEADERBOARD_ID_PLACEHOLDER"]);
		Assert.Contains ("LEADERBOARD_ID_PLACEHOLDER: 1500", output.ToString ());
	}

	[Fact]
	public void WindowsAndMenuButtons () {
		Run ("click MenuController EnableObj VehicleWindow", "click MenuController EnableObj CardWindow");
		// RefreshWindow shows the named window and hides the ones opened before.
		Run ("click MenuController RefreshWindow GunWindow");
		Assert.True (Active ("GunWindow"));
		Assert.False (Active ("VehicleWindow") || Active ("CardWindow"));
		Run ("click MenuController RefreshWindow UpgradeWindow");
		Assert.False (Active ("GunWindow"));
		Assert.True (Active ("UpgradeWindow"));
		Run ("click MenuController DisableObj UpgradeWindow");
		Assert.False (Active ("UpgradeWindow"));

		Run ("click MenuController ButtonSound", "click MenuController StartButton");
		Assert.True (Get<AudioSource> ("MenuController").isPlaying);
		Assert.Equal ("Start", Get<Animator> ("MenuController").trigger);
		PlayerPrefs.SetFloat ("best", 77.7f);
		// ReloadHighscore rereads best, so 77.7 shows as 77.
		Run ("click MenuController ReloadHighscore");
		Assert.Equal ("77", Text ("Highscore"));
	}

	[Fact]
	public void LoadSceneMutesMusicAndLoadsTheGame () {
		AudioSource music = Get<AudioSource> ("BGMusic");
		// Loading the game mutes the menu music and removes the MenuController.
		Assert.NotNull (Game ());
		Assert.True (music.mute);
		Assert.True (Gone ("MenuController"));
	}
}
