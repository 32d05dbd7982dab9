/*
 * Drives the game scene through the scripted player. Each test loads the game from the menu with
 * Game and steers it with speed, frames, click, pass and hit commands passed to Run. It then reads
 * GameController fields, object names and UI text. A value set on PlayerPrefs or on the controller
 * is seen by the commands run after it, so the order of setting and running matters.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest {
	/// <summary>
	/// Returns the last object in Host.objects with that name; the near-miss checks read score
	/// markers through it, and Last throws when nothing matches.
	/// </summary>
	static GameObject Newest (string name) { return Host.objects.Last (o => o.name == name); }

	[Fact]
	public void StartLoadsTheSavedCar () {
		// Both prefs are set before Game so the scene reads them when it loads; car ID 11 comes
		// out as the object named Car11.
		PlayerPrefs.SetInt ("currentCarID", 11);
		PlayerPrefs.SetInt ("disableAudio", 1);
		GameController game = Game ();
		GameObject car = GameObject.FindGameObjectWithTag ("Player");
		Assert.Equal ("Car11", car.name);
		Assert.Same (car.GetComponent<Car> (), game.car);
		Assert.Equal (100, game.health);
		Assert.Equal (-45, car.transform.position.z);
		Assert.True (car.GetComponent<AudioSource> ().mute);
		Assert.False (car.GetComponent<AudioListener> ().enabled);
	}

	[Fact]
	public void DrivingFollowsTheCarAndTogglesHighspeed () {
		GameController game = Game ();
		// At speed 30 the run enters highspeed; after the same frames the front boundary is 150
		// ahead of the car and the camera is zCameraOffset behind it.
		Run ("speed 30", "frames 30");
		float z = game.car.transform.position.z;
		Assert.Equal (z + 150, Player.Find ("FrontBoundary").transform.position.z);
		Assert.Equal (z - game.zCameraOffset, Camera.main.transform.position.z);
		Assert.True (game.highspeed);
		Assert.Equal ("Highspeed bonus 2X score", Text ("Notification"));
		Assert.True (game.car.windParticles.enableEmission);
		Assert.Equal (2, game.bonusMultiplier);

		// One frame at speed 20 leaves highspeed, stops the wind particles and sets the multiplier
		// back to 1.
		Run ("speed 20", "frames 1");
		Assert.False (game.highspeed || game.car.windParticles.enableEmission);
		Assert.Equal (1, game.bonusMultiplier);
	}

	[Fact]
	public void DistanceScoresAPointAMetreAndMilestones () {
		GameController game = Game ();
		// The car is placed at z 100 first, so no milestone is crossed; 30 frames at speed 20 must
		// add about 20 points, one either side.
		game.car.transform.position = new Vector3 (0, 0.2f, 100);
		Run ("speed 20", "frames 1");
		float before = game.score;
		Run ("frames 30");
		Assert.InRange (game.score - before, 19, 21);

		// From 499.5 one frame crosses 500, so the gain is the 500 bonus plus up to two points of
		// distance.
		game.car.transform.position = new Vector3 (0, 0.2f, 499.5f);
		before = game.score;
		Run ("frames 1");
		Assert.Equal ("500M TRAVELED +500", Text ("Notification"));
		Assert.InRange (game.score - before, 500, 502);
		// At 5000 the notification shows +5000, yet the gain asserted is 15000 to 15002, three
		// times that figure.
		game.car.transform.position = new Vector3 (0, 0.2f, 5000.5f);
		before = game.score;
		Run ("frames 1");
		Assert.Equal ("5000M TRAVELED +5000", Text ("Notification"));
		Assert.InRange (game.score - before, 15000, 15002);
	}

	[Fact]
	public void SlowSpeedBringsGasThatClearsOrEndsTheRun () {
		GameController game = Game ();
		// No speed is given, so the car is slow from the start; 20 frames bring the gas, give it a
		// visible tint and cost health without ending the run.
		Run ("frames 20");
		Assert.True (Active ("ToxicGas1") && Active ("CameraBG"));
		Assert.True (Get<MeshRenderer> ("ToxicGas1").material.GetColor ("_TintColor").a > 0);
		Assert.InRange (game.health, 1, 99);

		float firstDamage = 100 - game.health;

		Run ("speed 20", "frames 90");
		Assert.False (Active ("ToxicGas1") || Active ("CameraBG"));
		// The first slowdown also had the frame that started the scene.
		Run ("speed 0", "frames 21");
		// 100 - firstDamage - health is the second loss; matching the first also shows that health
		// did not recover during the fast stretch.
		Assert.Equal (firstDamage, 100 - firstDamage - game.health, 3);
		Run ("frames 150");
		Assert.True (game.gameOver);
		Assert.True (Active ("GameOverUI"));
	}

	[Fact]
	public void DamageTakesArmorThenHealth () {
		GameController game = Game ();
		// Armor 35 takes the first 20 alone, leaving 15, and the armor bar scales as armor over
		// 70.
		game.armor = 35;
		Run ("speed 20", "click GameController TakeDamage 20");
		Assert.Equal (15, game.armor);
		Assert.Equal (15 / 70f, game.armorLine.localScale.x);
		// The next 20 uses the last 15 armor and 5 health (95), then 30 brings health to 65; the
		// empty armor bar hides and the damage bar scales as health over 100.
		Run ("click GameController TakeDamage 20", "click GameController TakeDamage 30");
		Assert.Equal (65, game.health);
		Assert.False (Active ("ArmorBar"));
		Assert.Equal (0.65f, game.damageLine.localScale.x, 3);
		// A hit of 70 on 65 health ends the run, and the damage bar ends at 0.
		Run ("click GameController TakeDamage 70");
		Assert.True (game.gameOver);
		Assert.Equal (0, game.damageLine.localScale.x);
	}

	[Fact]
	public void FallingOffTheRoadEndsTheRun () {
		GameController game = Game ();
		game.car.transform.position = new Vector3 (0, -6, 0);
		Run ("speed 20", "frames 1");
		Assert.True (game.gameOver);
	}

	[Fact]
	public void NearMissesCountACombo () {
		GameController game = Game ();
		// A near miss adds its 100 at once and puts a marker reading 100+ under the right anchor.
		Run ("speed 20", "click GameController AddScore 100 NEAR MISS RIGHT");
		Assert.Equal (100, game.score);
		Assert.Same (game.car.rightNearMissAnchor.transform, Newest ("ScoreMarker").transform.parent);
		Assert.Equal ("100+", Newest ("ScoreMarker").GetComponent<TextMesh> ().text);
		// Two more near misses bring the score to 600, 500 between them, and the newest marker
		// sits under the left anchor.
		Run ("click GameController AddScore 100 NEAR MISS LEFT", "click GameController AddScore 100 NEAR MISS LEFT");
		Assert.Equal (600, game.score);
		Assert.Same (game.car.leftNearMissAnchor.transform, Newest ("ScoreMarker").transform.parent);
		// After 31 frames the combo pays 300 more.
		Run ("frames 31");
		Assert.Equal (900, game.score);
		Assert.Equal ("NEAR MISS COMBO +300", Text ("Notification"));

		Run ("speed 30", "frames 1", "click GameController AddScore 100 NEAR MISS RIGHT");
		Assert.Equal (32, Newest ("ScoreMarker").GetComponent<TextMesh> ().fontSize);
	}

	[Fact]
	public void DriftJumpAndKillScores () {
		GameController game = Game ();
		// A drift adds nothing at once; its 200 lands after 7 frames.
		Run ("speed 20", "click GameController AddScore 200 DRIFT");
		Assert.Equal (0, game.score);
		Run ("frames 7");
		Assert.Equal (200, game.score);
		Assert.Equal ("DRIFT +200", Text ("Notification"));
		// A jump of 30 adds 30 at once and 750 after 10 frames: 200 + 30 + 750 = 980.
		Run ("click GameController AddScore 30 JUMP", "frames 10");
		Assert.Equal ("JUMP +750", Text ("Notification"));
		Assert.Equal (980, game.score);
		// With killCombo 3 a kill of 100 adds 300, and the kill combo later adds another 300.
		game.killCombo = 3;
		Run ("click GameController AddScore 100 KILL");
		Assert.Equal (1280, game.score);
		Run ("frames 31");
		Assert.Equal ("KILL COMBO +300", Text ("Notification"));
		Assert.Equal (1580, game.score);

		// With bonusMultiplier 2 both parts of the jump double: 60 at once, 1500 later.
		game.bonusMultiplier = 2;
		Run ("click GameController AddScore 30 JUMP", "frames 10");
		Assert.Equal ("JUMP +1500", Text ("Notification"));
		Assert.Equal (1580 + 60 + 1500, game.score);
	}

	[Fact]
	public void GameOverPaysAndKeepsTheBest () {
		GameController game = Game ();
		// A 1500 bonus and a 100 near miss make 1600 before the 100-point hit ends the run.
		Run ("speed 20", "click GameController AddScore 1500 BONUS", "pass RIGHT Truck", "click GameController TakeDamage 100");
		// Best keeps 1600, the score before the performance bonus; the wallet rises from the
		// first-run 2000 by the 2 earned.
		Assert.Equal (1600, PlayerPrefs.GetFloat ("best"));
		Assert.Equal ("Performance bonus +50", Text ("GameOverBonus"));
		Assert.Equal ("Score 1650", Text ("GameOverScore"));
		Assert.Equal ("Earned\n2$", Text ("GameOverEarned"));
		Assert.Equal ("2002", Text ("GameOverWallet"));
		Assert.True (Active ("RewardButton"));
		Assert.False (Active ("GameplayUI"));
		Assert.True (Get<Animation> ("GameOverUI").isPlaying);

		Restart ();
		Assert.Equal ("1600", Text ("Highscore"));
		Assert.Equal (2002, Wallet);
	}

	[Fact]
	public void GameOverTellsTheTimeToTheNextReward () {
		// sysString holds a DateTime as ToBinary text; 45 seconds ahead shows 1 minute left and no
		// reward button, while the run still earns 1.
		PlayerPrefs.SetString ("sysString", DateTime.Now.AddSeconds (45).ToBinary () + "");
		Game ();
		Run ("click GameController TakeDamage 100");
		Assert.Equal ("1 minute", Text ("TimeToNextReward"));
		Assert.False (Active ("RewardButton"));
		Assert.Equal (2001, Wallet);
	}

	[Fact]
	public void WavesAddSpecialZombies () {
		GameController game = Game ();
		Run ("speed 20");
		// Four waves give 6 zombies, 2 obstacles and 2 traffic, with the special zombies in the
		// order checked.
		for (int i = 0; i < 4; i++) {
			Run ("click GameController NextWave");
		}
		Assert.Equal ((6, 2, 2), (game.zombieCount, game.obstacleCount, game.trafficCount));
		Assert.Equal (new[] { "SpecialZombie1", "SpecialZombie1", "SpecialZombie2" }, game.scenarioManager.zombies.Select (z => z.name));
		for (int i = 0; i < 9; i++) {
			Run ("click GameController NextWave");
		}
		Assert.Equal ((11, 4, 4), (game.zombieCount, game.obstacleCount, game.trafficCount));
		Assert.Equal ("SpecialZombie8", game.scenarioManager.zombies.Last ().name);
	}

	[Fact]
	public void NearMissTriggersScoreTaggedObjectsButNotTheLastHit () {
		GameController game = Game ();
		Run ("speed 20");
		Transform right = Player.Find ("NearMissRIGHT").transform;
		Assert.Same (game.car.rightNearMissAnchor.transform, right.parent);
		Assert.Equal (game.car.nearMissColliderScale, right.localScale);
		Run ("pass RIGHT Truck");
		Assert.Equal (100, game.score);
		// A tree scores nothing, nor does the walker passed right after it was hit.
		Run ("pass RIGHT Tree", "hit Walker", "pass LEFT Walker");
		Assert.Equal (100, game.score);
		// A truck on the left adds 200 as the second near miss.
		Run ("pass LEFT Truck");
		Assert.Equal (300, game.score);
	}

	[Fact]
	public void ObstaclesWakeInViewAndDamageOrExplodeWhenHit () {
		GameController game = Game ();
		Run ("speed 20");
		Assert.True (Get<Rigidbody> ("Barrel").isKinematic);
		Assert.False (Get<Rigidbody> ("Roadblock").isKinematic);
		Run ("hit Roadblock");
		Assert.Same (Player.Find ("Roadblock"), game.car.lastCollisionObject);
		Assert.Equal (90, game.health);

		// At z 100 one frame is enough to take the barrel out of its kinematic state.
		game.car.transform.position = new Vector3 (0, 0.2f, 100);
		Run ("frames 1");
		Assert.False (Get<Rigidbody> ("Barrel").isKinematic);
		// The barrel costs 20 health, is removed and leaves an explosion at z 1000.
		Run ("hit Barrel");
		Assert.Equal (70, game.health);
		Assert.True (Gone ("Barrel"));
		Assert.Equal (1000, Player.Find ("Explosion").transform.position.z);
	}

	[Fact]
	public void DestroyByLifetimeCameraGameOverAndNow () {
		GameController game = Game ();
		// The explosion outlives 55 frames but not 65.
		Run ("speed 20", "hit Barrel", "frames 55");
		Assert.False (Gone ("Explosion"));
		Run ("frames 10");
		Assert.True (Gone ("Explosion"));

		// The roadblock remains with the car at z 40 and is gone with the car at z 45.
		game.car.transform.position = new Vector3 (0, 0.2f, 40);
		Run ("frames 1");
		Assert.False (Gone ("Roadblock"));
		game.car.transform.position = new Vector3 (0, 0.2f, 45);
		Run ("frames 1");
		Assert.True (Gone ("Roadblock"));

		// DestroyNow on the walker also removes the crossing; ending the run removes the truck.
		Run ("click Walker DestroyNow");
		Assert.True (Gone ("Crossing") && Gone ("Walker"));
		Run ("click GameController TakeDamage 100");
		Assert.True (Gone ("Truck"));
	}
}
