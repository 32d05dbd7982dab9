/*
 * Builds the game's two scenes in code and then plays them from text commands. Start clears the
 * host, registers Menu as scene 0 and Game as scene 1, and stores sprites and car prefabs in
 * Resources. It then loads the menu and runs one frame, so the menu scripts' Start methods run.
 * Run maps each command to a reflective call or a sent message, followed by a frame where the
 * command changes the scene. Frame moves the first active object tagged Player along z by the
 * static speed before Host.Frame runs the scripts, so Update already sees the new position.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: the build settings with the menu (0) and the game (1) laid out as the
/// scene and the Inspector would hold them, the assets under the paths the scripts load, the frames,
/// the car's motion and the player's input.
/// </summary>
public static class Player {
	/// <summary>
	/// Seconds per frame. At speed 30 the car moves 1 unit each frame, and "frames 30" covers one
	/// second of game time when timeScale is 1.
	/// </summary>
	const float frameTime = 1 / 30f;
	/// <summary>
	/// Units per second, set by the "speed" command and zeroed by Start. It survives scene loads.
	/// </summary>
	static float speed;

	public static void Start () {
		// Runs before anything is added, so the scene indices below start at 0 and no assets or
		// cached PlayerPrefs remain from an earlier start.
		Host.Reset ();
		speed = 0;
		// The order of these two calls fixes the indices that Host.Load and Application.LoadLevel
		// use: 0 is the menu and 1 is the game.
		Host.scenes.Add (Menu);
		Host.scenes.Add (Game);
		foreach (string path in new[] { "Image/Gun/1", "Image/Gun/2", "Image/Gun/3", "Image/Upgrade/1", "Image/Upgrade/2", "Image/none" }) {
			Resources.Add (path, new Sprite { name = path });
		}
		foreach (int id in new[] { 10, 11 }) {
			Resources.Add ("Prefab/Car/" + id, new GameObject ("Car" + id));
			// The car is built in the scene and then taken out by Resources.Add, which calls
			// Host.Prefab. Its Player tag only counts once a copy is instantiated into the scene.
			Car car = Add<Car> ("Car" + id, tag: "Player");
			car.health = 100;
			car.nearMissColliderScale = new Vector3 (2, 1, 4);
			// The anchors get a parent before localPosition is set, so their offsets of ±1 on x
			// are relative to the car and move with any copy of it.
			car.rightNearMissAnchor = Obj ("RightAnchor", car.transform);
			car.rightNearMissAnchor.transform.localPosition = new Vector3 (1, 0, 0);
			car.leftNearMissAnchor = Obj ("LeftAnchor", car.transform);
			car.leftNearMissAnchor.transform.localPosition = new Vector3 (-1, 0, 0);
			car.windParticles = Add<ParticleSystem> ("Wind", car.transform);
			car.gameObject.AddComponent<AudioSource> ();
			car.gameObject.AddComponent<AudioListener> ();
			car.gameObject.AddComponent<Collider> ();
			Resources.Add ("Prefab/Gameplay/Car/" + id, car.gameObject);
		}
		Host.Load (0);
		// The first frame runs the menu scripts' Start methods before any command arrives.
		Frame ();
	}

	/// <summary>The engine writes PlayerPrefs when the player quits.</summary>
	public static void Quit () {
		PlayerPrefs.Save ();
	}

	static void Menu () {
		Add<Camera> ("MainCamera", tag: "MainCamera").gameObject.AddComponent<AudioListener> ();
		Add<AudioSource> ("BGMusic", tag: "BGMusic");
		MenuController menu = Add<MenuController> ("MenuController");
		// One Database component on the menu object is shared by the gun and upgrade windows
		// through their db fields.
		Database db = menu.gameObject.AddComponent<Database> ();
		menu.gameObject.AddComponent<AudioSource> ();
		menu.gameObject.AddComponent<Animator> ();
		menu.gasUI = new[] { Add<Animator> ("Gas1").gameObject, Add<Animator> ("Gas2").gameObject, Add<Animator> ("Gas3").gameObject };
		menu.congratulation = Ui ("Congratulation", active: false);
		menu.highscoreUI = Add<Text> ("Highscore");
		menu.prefabPoint = Obj ("PrefabPoint").transform;
		menu.rewardButtonObject = Add<Button> ("RewardButton").gameObject;
		menu.lookSupplyObject = Ui ("LookSupply");
		menu.timeToNextReward = Add<Text> ("TimeToNextReward");
		menu.loginButton = Add<Button> ("LoginButton").gameObject;
		menu.cloudButton = Add<Button> ("CloudButton").gameObject;
		menu.rankingButton = Add<Button> ("RankingButton").gameObject;

		// The box and its four option buttons start hidden. The gun window holds it as a
		// GameObject and the upgrade window holds the DialogBox itself.
		DialogBox box = Add<DialogBox> ("DialogBox", active: false);
		box.title = Add<Text> ("Title", box.transform);
		box.description = Add<Text> ("Description", box.transform);
		box.yesObj = Add<Button> ("Yes", box.transform, false).gameObject;
		box.noObj = Add<Button> ("No", box.transform, false).gameObject;
		box.okObj = Add<Button> ("Ok", box.transform, false).gameObject;
		box.moreFundsObj = Add<Button> ("MoreFunds", box.transform, false).gameObject;
		menu.dialogBox = box.gameObject;

		GunWindow gun = Add<GunWindow> ("GunWindow", active: false);
		Transform g = gun.transform;
		gun.gameObject.AddComponent<AudioSource> ();
		gun.db = db;
		gun.dialogBox = box.gameObject;
		gun.wallet = Add<Text> ("Wallet", g);
		gun.itemTitle = Add<Text> ("ItemTitle", g);
		gun.itemQtd = Add<Text> ("ItemQtd", g);
		gun.itemCost = Add<Text> ("ItemCost", g);
		gun.itemImg = Add<Image> ("ItemImg", g);
		gun.itemDmg = Add<Image> ("DamageBar", g);
		gun.itemClip = Add<Image> ("ClipBar", g);
		gun.itemReload = Add<Image> ("ReloadBar", g);
		gun.buyButton = Add<Button> ("BuyButton", g);
		gun.buyLine = Add<Button> ("BuyLine", g);
		gun.equipButton = Add<Button> ("EquipButton", g);
		gun.equipLine = Add<Button> ("EquipLine", g);
		gun.selectGunPositionTxt = Ui ("SelectGunPosition", g, false);
		gun.gun0Button = Add<Button> ("Gun0Button", g);
		gun.gun0Button.interactable = false;
		gun.gun1Button = Add<Button> ("Gun1Button", g);
		gun.gun1Button.interactable = false;
		gun.gun0EquippedImg = Add<Image> ("Gun0Equipped", g);
		gun.gun1EquippedImg = Add<Image> ("Gun1Equipped", g);
		menu.gW = gun;

		UpgradeWindow upgrade = Add<UpgradeWindow> ("UpgradeWindow", active: false);
		Transform u = upgrade.transform;
		upgrade.db = db;
		upgrade.dBox = box;
		upgrade.upgradeImage = Add<Image> ("UpgradeImage", u);
		upgrade.upgradeName = Add<Text> ("UpgradeName", u);
		upgrade.cLevelProperty = Add<Text> ("CurrentLevel", u);
		upgrade.nLevelProperty = Add<Text> ("NextLevel", u);
		upgrade.nLevelCost = Add<Text> ("NextLevelCost", u);
		upgrade.cost = Add<Text> ("UpgradeWallet", u);
		menu.vW = Add<VehicleWindow> ("VehicleWindow", active: false);
		menu.cW = Add<CardWindow> ("CardWindow", active: false);
	}

	static void Game () {
		Camera camera = Add<Camera> ("MainCamera", tag: "MainCamera");
		camera.transform.position = new Vector3 (0, 6, -60);
		GameController game = Add<GameController> ("GameController", tag: "GameController");
		game.gameObject.AddComponent<AudioSource> ();
		game.zCameraOffset = 15;
		game.normalColor = new Color (1, 1, 1, 1);
		game.bonusColor = new Color (1, 0.8f, 0, 1);
		game.scenarioManager = Add<ScenarioManager> ("ScenarioManager");
		// Range(1, 8) makes SpecialZombie1 to SpecialZombie8, and each is removed from the scene
		// as a prefab.
		game.scenarioManager.specialZombies = Enumerable.Range (1, 8).Select (i => Host.Prefab (new GameObject ("SpecialZombie" + i))).ToArray ();
		game.frontBoundary = Obj ("FrontBoundary");
		game.toxicGas = new[] { Add<MeshRenderer> ("ToxicGas1", active: false).gameObject, Add<MeshRenderer> ("ToxicGas2", active: false).gameObject };
		game.cameraBGcolor = Add<MeshRenderer> ("CameraBG", active: false).gameObject;

		Transform hud = Ui ("GameplayUI").transform;
		game.gameplayUI = new[] { hud.gameObject };
		game.scoreCount = new[] { Add<Text> ("Score", hud), Add<Text> ("ScoreShadow", hud) };
		// This finds the RectTransform because Ui adds one that replaces the object's plain
		// Transform.
		game.damageLine = Ui ("HealthBar", hud).GetComponent<RectTransform> ();
		game.armorLine = Ui ("ArmorBar", hud).GetComponent<RectTransform> ();
		game.armorLineObj = game.armorLine.gameObject;
		Text notification = Add<Text> ("Notification", hud, false);
		notification.gameObject.AddComponent<Animation> ();
		notification.gameObject.AddComponent<AudioSource> ();
		Ui ("Subline", notification.transform);
		game.notification = notification.gameObject;

		// Children of this inactive root report activeInHierarchy false, so Show skips them and
		// the host runs none of their scripts.
		Animation over = Add<Animation> ("GameOverUI", active: false);
		game.gameOverUI = over.gameObject;
		game.gameOverBonus = Add<Text> ("GameOverBonus", over.transform);
		game.gameOverScore = Add<Text> ("GameOverScore", over.transform);
		game.gameOverEarnedCoin = Add<Text> ("GameOverEarned", over.transform);
		game.gameOverWallet = Add<Text> ("GameOverWallet", over.transform);
		game.rewardButton = Add<Button> ("RewardButton", over.transform);
		game.rewardButtonObject = game.rewardButton.gameObject;
		game.lookSupplyObject = Ui ("LookSupply", over.transform);
		game.timeToNextReward = Add<Text> ("TimeToNextReward", over.transform);

		TextMesh marker = Add<TextMesh> ("ScoreMarker");
		marker.gameObject.AddComponent<TextEffects> ();
		// The lifetime is attached before the marker becomes a prefab, so each copy carries its
		// own DestroyBy.
		Lifetime (marker.gameObject, 1);
		game.scoreMarker = Host.Prefab (marker.gameObject);

		foreach (string side in new[] { "LEFT", "RIGHT" }) {
			// The "pass LEFT x" command finds these objects by the names NearMissLEFT and
			// NearMissRIGHT.
			NearMissController nearMiss = Add<NearMissController> ("NearMiss" + side);
			nearMiss.side = side;
			nearMiss.nearMissScore = 100;
		}

		Obstacle roadblock = Solid<Obstacle> ("Roadblock", "Obstacle", 20);
		roadblock.damage = 10;
		DestroyBy passed = roadblock.gameObject.AddComponent<DestroyBy> ();
		passed.byCameraPosition = true;
		passed.cameraPositionOffset = 10;
		Obstacle barrel = Solid<Obstacle> ("Barrel", "Obstacle", 1000);
		barrel.damage = 20;
		// When the car hits the barrel, Car spawns the explosion at z 1000 and destroys
		// objectToDestroy, which is the barrel itself.
		barrel.explode = true;
		barrel.objectToDestroy = barrel.gameObject;
		barrel.explosion = Host.Prefab (Obj ("Explosion"));
		Lifetime (barrel.explosion, 2);

		Solid<DestroyBy> ("Truck", "Traffic", 30).atGameOver = true;
		GameObject crossing = Obj ("Crossing");
		// Solid sets the world z to 40 after parenting to Crossing, which sits at 0, so the
		// walker's local z is also 40.
		Solid<DestroyBy> ("Walker", "Pedestrian", 40, crossing.transform).objToDestroy = crossing;
		Solid<Collider> ("Tree", "Untagged", 50);
	}

	/// <summary>One command a line: click, frames, speed, pass, hit or show.</summary>
	public static void Run (string line) {
		// Removing empty entries lets extra spaces pass, and a blank line does nothing.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		switch (words[0]) {
		case "click":
			Click (Find (words[1]), words[2], words.Skip (3).ToArray ());
			Frame ();
			break;
		case "frames":
			// "frames 0" runs none. The bound is parsed again on each pass but gives the same
			// value.
			for (int i = 0; i < int.Parse (words[1]); i++) {
				Frame ();
			}
			break;
		case "speed":
			// The invariant culture makes "12.5" parse the same under every locale.
			speed = float.Parse (words[1], CultureInfo.InvariantCulture);
			break;
		case "pass":
			// "pass LEFT Truck" sends OnTriggerExit to the scripts of NearMissLEFT with the
			// Truck's Collider as the argument.
			Find ("NearMiss" + words[1]).SendMessage ("OnTriggerExit", Find (words[2]).GetComponent<Collider> ());
			Frame ();
			break;
		case "hit":
			// The collision goes to the scripts of the first active Player-tagged object, so Car
			// records the hit and damages itself on an Obstacle.
			GameObject.FindGameObjectWithTag ("Player").SendMessage ("OnCollisionEnter", new Collision { gameObject = Find (words[1]) });
			Frame ();
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("unknown command: " + words[0]);
			break;
		}
	}

	public static GameObject Find (string name) {
		// Only objects in Host.objects are searched, so prefabs are never found, inactive objects
		// are, and the first one with the name wins.
		return Host.objects.FirstOrDefault (o => o.name == name) ?? throw new ArgumentException ("no object " + name);
	}

	/// <summary>Calls a public method of the object's script; words past the method's last parameter
	/// join that one, so "AddScore 100 NEAR MISS LEFT" passes one mode.</summary>
	static void Click (GameObject obj, string methodName, string[] args) {
		// GetMethod with no flags sees public methods only. First throws when no script on the
		// object has one by that name.
		MonoBehaviour script = obj.GetComponents<MonoBehaviour> ().First (m => m.GetType ().GetMethod (methodName) != null);
		ParameterInfo[] parameters = script.GetType ().GetMethod (methodName).GetParameters ();
		// With two parameters, "100 NEAR MISS LEFT" becomes "100" and "NEAR MISS LEFT". With fewer
		// words than parameters, args[i] throws and Program prints the message.
		if (args.Length > parameters.Length && parameters.Length > 0) {
			args = args.Take (parameters.Length - 1).Append (string.Join (" ", args.Skip (parameters.Length - 1))).ToArray ();
		}
		// Host.Call prints an exception raised inside the method instead of passing it on.
		Host.Call (script, methodName, parameters.Select ((p, i) => Arg (p.ParameterType, args[i])).ToArray ());
	}

	static object Arg (Type type, string word) {
		if (type == typeof (int)) {
			return int.Parse (word);
		}
		if (type == typeof (float)) {
			return float.Parse (word, CultureInfo.InvariantCulture);
		}
		// A GameObject parameter is looked up by name. Any other type gets the word as a string.
		return type == typeof (GameObject) ? Find (word) : word;
	}

	/// <summary>The engine's physics and the player's foot: the car goes at the set speed along z.</summary>
	static void Frame () {
		GameObject car = GameObject.FindGameObjectWithTag ("Player");
		// The implicit bool is false for null or destroyed objects, so frames still run on the
		// menu, where there is no car.
		if (car) {
			car.transform.position += new Vector3 (0, 0, speed * frameTime);
			// currentSpeed is in units per second, the same value as speed, not the distance per
			// frame.
			car.GetComponent<Car> ().currentSpeed = speed;
		}
		Host.Frame (frameTime);
	}

	static void Show () {
		// One object can print up to four lines, one for each kind of component it has.
		foreach (GameObject o in Host.objects.Where (o => o.activeInHierarchy)) {
			if (o.GetComponent<Text> () is Text text) {
				Console.WriteLine (o.name + ": " + text.text);
			}
			if (o.GetComponent<TextMesh> () is TextMesh mesh) {
				Console.WriteLine (o.name + ": " + mesh.text);
			}
			if (o.GetComponent<Image> () is Image image) {
				// An image with no sprite prints "[]".
				Console.WriteLine (o.name + ": [" + image.sprite?.name + "]");
			}
			if (o.GetComponent<Button> () is Button button) {
				Console.WriteLine (o.name + ": button " + (button.interactable ? "on" : "off"));
			}
		}
	}

	/// <summary>A plain object, or with ui a UI object: its RectTransform first.</summary>
	static GameObject Obj (string name, Transform parent = null, bool active = true, string tag = "Untagged", bool ui = false) {
		GameObject obj = new GameObject (name) { tag = tag };
		if (ui) {
			// RectTransform must come before the parent is set, because it replaces components[0].
			// A parent set on the old Transform would be lost.
			obj.AddComponent<RectTransform> ();
		}
		obj.transform.parent = parent;
		obj.SetActive (active);
		return obj;
	}

	static GameObject Ui (string name, Transform parent = null, bool active = true) {
		return Obj (name, parent, active, ui: true);
	}

	static T Add<T> (string name, Transform parent = null, bool active = true, string tag = "Untagged") where T : Component, new () {
		// Types from the namespace of Text (Text, Image and Button) get a UI object with a
		// RectTransform.
		return Obj (name, parent, active, tag, typeof (T).Namespace == typeof (Text).Namespace).AddComponent<T> ();
	}

	/// <summary>An object that the car can hit or pass, on the road at z.</summary>
	static T Solid<T> (string name, string tag, float z, Transform parent = null) where T : Component, new () {
		T solid = Add<T> (name, parent, tag: tag);
		solid.transform.position = new Vector3 (0, 0, z);
		// This check stops a second Collider when T is Collider itself, as with the Tree.
		if (!solid.GetComponent<Collider> ()) {
			solid.gameObject.AddComponent<Collider> ();
		}
		solid.gameObject.AddComponent<Rigidbody> ();
		return solid;
	}

	static void Lifetime (GameObject obj, float seconds) {
		// byLifetime and lifetime are set on a DestroyBy component added to the object.
		DestroyBy destroy = obj.AddComponent<DestroyBy> ();
		destroy.byLifetime = true;
		destroy.lifetime = seconds;
	}
}
