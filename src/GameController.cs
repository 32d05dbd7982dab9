/*
 * Runs one driving session. Start loads the selected car, and each Update then either advances
 * play through PlayerUpdate or, once gameOver is set, fades in the end screen and settles the run
 * into PlayerPrefs. Other components report score to AddScore with a mode string. Some modes add
 * at once; drift, jump, near miss and kill amounts feed combos that PlayerUpdate pays out after a
 * quiet interval. TakeDamage drains armor before health and sets gameOver when health runs out.
 * NextWave sets spawn counts and appends special zombies to the scenario manager's pool.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	public GameObject cardManager;
	public float score;
	/// <summary>
	/// Becomes 2 through AddScore's HIGHSPEED mode and goes back to 1 in PlayerUpdate when speed
	/// drops; it scales most score gains.
	/// </summary>
	public float bonusMultiplier = 1;
	public int zombieCount;
	public int obstacleCount;
	public int trafficCount;
	public int wave;
	public float health;
	public float armor;
	public bool gameOver;
	/// <summary>
	/// PlayerUpdate eases this toward 11.5 at 3.5 units per second, so the camera closes in on the
	/// car early in a run.
	/// </summary>
	public float zCameraOffset;
	public Color normalColor;
	public Color bonusColor;

	public ScenarioManager scenarioManager;
	public Car car;
	public GameObject frontBoundary;
	public GameObject gameOverUI;
	public GameObject cameraBGcolor;
	/// <summary>
	/// Shadows the background overlay's alpha: it rises while driving slowly and falls in
	/// PlayerUpdate, which writes it back to the material.
	/// </summary>
	public float bgColorAlpha;
	public GameObject rewardWindow;
	public GameObject armorLineObj;

	public GameObject[] gameplayUI;
	public GameObject[] toxicGas;

	public RectTransform damageLine;
	public RectTransform armorLine;

	public GameObject[] gunUI;
	public Image[] gunImg;
	public Text[] ammotxt;

	public Text[] scoreCount;
	public Text gameOverBonus;
	public Text gameOverScore;
	public Text gameOverEarnedCoin;
	public Text gameOverWallet;
	private GameObject gameMusic;
	public GameObject scoreMarker;
	public GameObject notification;
	public GameObject rewardButtonObject;
	public GameObject lookSupplyObject;
	public Button rewardButton;
	public Text timeToNextReward;

	private bool skidding;
	private float lastSkidTime;
	private float lastNearMissTime;
	private float lastKillTime;
	private float jumpScore;
	/// <summary>
	/// Damage rate per second while slow; it grows by 40 each second and resets to 0 once speed is
	/// back to 15 or more.
	/// </summary>
	private float slowSpeedDamage;
	private float damageBarStartScale;
	private float startHealth;
	private float armorBarStartScale;
	private int nearMissCombo;
	private int lastZposition;
	/// <summary>
	/// Last whole z unit that earned a distance point.
	/// </summary>
	private int totalNearMiss;
	private int totalKill;

	/// <summary>
	/// One-time milestone flags that stay set for the rest of the session.
	/// </summary>
	private bool reach500m;
	private bool reach1000m;
	private bool reach2000m;
	private bool reach3000m;
	private bool reach4000m;
	private bool reach5000m;

	public bool highspeed;
	/// <summary>
	/// Read by PlayerUpdate: a jump is paid out once 0.6 seconds have passed since this time.
	/// </summary>
	public float lastCarOffGroundTime;
	/// <summary>
	/// AddScore uses it for the per-kill bonus, and PlayerUpdate pays it out and clears it.
	/// </summary>
	public int killCombo;
	public float skidScore;
	public float cashToEarn;

	void LoadCar () {
		// The car prefab path ends with the saved currentCarID. The car spawns 0.2 units up and 45
		// units back along this object's own axes.
		GameObject carPrefab = Resources.Load ("Prefab/Gameplay/Car/" + PlayerPrefs.GetInt ("currentCarID"), typeof(GameObject)) as GameObject;
		GameObject tmpCar = Instantiate (carPrefab, Vector3.zero + this.transform.up * 0.2f + -this.transform.forward * 45, Quaternion.identity) as GameObject;
		car = tmpCar.GetComponent<Car> ();
		health = car.health;
		startHealth = health;
		// The bar's starting width is stored so TakeDamage can scale it in proportion to the
		// remaining health.
		damageBarStartScale = damageLine.localScale.x;
		// A saved value of 1 mutes the car and disables its audio listener. Any other value
		// enables both.
		if (PlayerPrefs.GetInt("disableAudio") == 1) {
			tmpCar.GetComponent<AudioSource>().mute = true;	
			tmpCar.GetComponent<AudioListener>().enabled = false;
		} else {
			tmpCar.GetComponent<AudioSource>().mute = false;	
			tmpCar.GetComponent<AudioListener>().enabled = true;
		}
	}

	// Use this for initialization
	void Start () {
		gameMusic = GameObject.FindGameObjectWithTag ("GameMusic");
		// The clip is marked legacy so the Animation component can play it.
		notification.GetComponent<Animation>().clip.legacy = true;
		LoadCar ();
		Time.timeScale = 1;
	}

	/// <summary>
	/// Called each frame while the car is slow. Damage taken is rate times frame time, and the rate
	/// climbs 40 per second, so after 1 s the rate is 40/s and after 2 s it is 80/s. Gas objects
	/// fade in toward alpha 0.5 and the background overlay toward 0.8, both at 0.7 per second.
	/// </summary>
	void SlowSpeed () {
		TakeDamage (slowSpeedDamage * Time.deltaTime);
		slowSpeedDamage = slowSpeedDamage + Time.deltaTime * 40;
		foreach (GameObject gasObj in toxicGas) {
			if (!gasObj.activeSelf) {
				gasObj.SetActive (true);
			}
			if (gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").a < 0.5f) {
				gasObj.GetComponent<MeshRenderer>().material.SetColor ("_TintColor", new Color (gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").r, gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").g, gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").b, gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").a + Time.deltaTime * 0.7f));
			}
		}
		if (cameraBGcolor.GetComponent<MeshRenderer> ().material.color.a < 0.8f) {
			bgColorAlpha = bgColorAlpha + Time.deltaTime * 0.7f;
			cameraBGcolor.GetComponent<MeshRenderer> ().material.color = new Color (cameraBGcolor.GetComponent<MeshRenderer> ().material.color.r, cameraBGcolor.GetComponent<MeshRenderer> ().material.color.g, cameraBGcolor.GetComponent<MeshRenderer> ().material.color.b, cameraBGcolor.GetComponent<MeshRenderer> ().material.color.a + Time.deltaTime * 0.7f);
		}
		if (!cameraBGcolor.activeSelf) {
			cameraBGcolor.SetActive (true);
		}
	}

	/// <summary>
	/// Example: with armor 10 and damage 25, armor becomes -15. The recursive call then sees no
	/// positive armor and takes 15 from health, and armor is clamped to 0 afterward. The armor
	/// bar's width is armor/70, so 70 armor fills it.
	/// </summary>
	public void TakeDamage (float damage) {
		if (armor > 0) {
			armor = armor - damage;
			if (armor < 0) {
				TakeDamage (-armor);
				armor = 0;
			}
			armorLine.localScale = new Vector3 (armor / 70, armorLine.localScale.y, armorLine.localScale.z);
		} else {
			armorLineObj.SetActive (false);
			health = health - damage;
			// At or below zero health the game ends and the bar empties. Otherwise its width is
			// proportional: with 100 starting health and 40 left, it is 0.4 of the start scale.
			if (health <= 0) {
				gameOver = true;
				damageLine.localScale = new Vector3 (0, damageLine.localScale.y, damageLine.localScale.z);
			} else {
				damageLine.localScale = new Vector3 (damageBarStartScale * health / startHealth, damageLine.localScale.y, damageLine.localScale.z);
			}
		}
	}

	/// <summary>
	/// Stopping the animation first lets a new message interrupt one still playing. The underline
	/// is 15 units wide per character, so "JUMP +500" gives 135.
	/// </summary>
	public void Notification (string t) {
		notification.GetComponent<Animation> ().Stop ();
		notification.GetComponent<Text> ().text = t;
		notification.transform.FindChild ("Subline").GetComponent<RectTransform> ().sizeDelta = new Vector2 (t.Length * 15, 9);
		notification.SetActive (true);
		notification.GetComponent<Animation> ().Play ();
		notification.GetComponent<AudioSource> ().Play ();
	}

	/// <summary>
	/// Does nothing after game over.
	/// </summary>
	public void AddScore (float scoreToAdd, string scoreMode) {
		if (!gameOver) {
			// These modes apply their own formulas below or defer payout, so they skip the flat
			// add. DISTANCE, HIGHSPEED, JUMP and the empty mode add scoreToAdd times the
			// multiplier here.
			if (scoreMode != "DRIFT" && scoreMode != "NEAR MISS LEFT" && scoreMode != "NEAR MISS RIGHT" && scoreMode != "KILL" && scoreMode != "JUMP HIT") {
				score = score + scoreToAdd * bonusMultiplier;
			}
			// Every score label shows the truncated integer score.
			foreach (Text txt in scoreCount) {
				txt.text = (int)score + "";
			}
			if (scoreMode == "DRIFT") {
				if (!skidding) {
					skidding = true;
				}
				// Refreshing the time on each report keeps the drift open. PlayerUpdate pays it
				// out 0.2 s after the last report.
				lastSkidTime = Time.time;
				skidScore = skidScore + scoreToAdd;
			}
			if (scoreMode == "HIGHSPEED") {
				// PlayerUpdate sends this mode every frame while fast, so the multiplier stays at
				// 2.
				bonusMultiplier = 2;
			}
			if (scoreMode == "JUMP") {
				// A JUMP report adds its amount now and stores five times it. PlayerUpdate later
				// adds five times the store again, so a report of 30 gives 30 now and 750 at
				// payout, each times the multiplier.
				jumpScore = jumpScore + scoreToAdd * 5;
			}
			if (scoreMode == "KILL") {
				totalKill++;
				lastKillTime = Time.time;
				// For example, base 200 with killCombo 3 gives 400, or 800 at multiplier 2. With
				// killCombo 0 the bonus term is -100.
				score = score + (scoreToAdd + (killCombo - 1) * 100) * bonusMultiplier;
			}
			if (scoreMode == "JUMP HIT") {
				totalKill++;
				lastKillTime = Time.time;
				score = score + (scoreToAdd + (killCombo - 1) * 100) * bonusMultiplier;
				Notification ("JUMP HIT +" + scoreToAdd * bonusMultiplier);
			}
			if (scoreMode == "NEAR MISS RIGHT") {
				nearMissCombo++;
				totalNearMiss++;
				// The combo is incremented first, so the first miss scores its base and the third
				// scores base plus 200.
				score = score + (scoreToAdd + (nearMissCombo - 1) * 100) * bonusMultiplier;
				lastNearMissTime = Time.time;
				this.GetComponent<AudioSource> ().Play ();
				// A floating marker showing the same amount is parented to the side anchor, 0.8
				// units outward.
				GameObject tmpScoreMark = Instantiate (scoreMarker, car.rightNearMissAnchor.transform.position, Quaternion.identity) as GameObject;
				tmpScoreMark.transform.parent = car.rightNearMissAnchor.transform;
				tmpScoreMark.transform.localPosition = Vector3.right * 0.8f;
				tmpScoreMark.GetComponent<TextMesh> ().text = (scoreToAdd + (nearMissCombo - 1) * 100) * bonusMultiplier + "+";
				if (highspeed) {
					// In high speed, markers use the bonus colour and a larger font.
					tmpScoreMark.GetComponent<TextMesh> ().color = new Color (bonusColor.r, bonusColor.g, bonusColor.b, 3);
					tmpScoreMark.GetComponent<TextMesh> ().fontSize = 32;
					tmpScoreMark.GetComponent<TextEffects> ().startAlpha = 2;
				}
			}
			if (scoreMode == "NEAR MISS LEFT") {
				nearMissCombo++;
				totalNearMiss++;
				score = score + (scoreToAdd + (nearMissCombo - 1) * 100) * bonusMultiplier;
				lastNearMissTime = Time.time;
				this.GetComponent<AudioSource> ().Play ();
				GameObject tmpScoreMark = Instantiate (scoreMarker, car.leftNearMissAnchor.transform.position, Quaternion.identity) as GameObject;
				tmpScoreMark.transform.parent = car.leftNearMissAnchor.transform;
				tmpScoreMark.transform.localPosition = Vector3.left * 0.8f;
				tmpScoreMark.GetComponent<TextMesh> ().text = (scoreToAdd + (nearMissCombo - 1) * 100) * bonusMultiplier + "+";
				if (highspeed) {
					tmpScoreMark.GetComponent<TextMesh> ().color = new Color (bonusColor.r, bonusColor.g, bonusColor.b, 1);
					tmpScoreMark.GetComponent<TextMesh> ().fontSize = 32;
					tmpScoreMark.GetComponent<TextEffects> ().startAlpha = 2;
				}
			}
		}
	}
		
	// Update is called once per frame
	void Update () {
		// While playing, music fades down to 0.4 at 0.5 per second. After game over it climbs back
		// toward 0.65, but a volume of exactly 0 is left alone.
		if (!gameOver) {
			if (gameMusic && gameMusic.GetComponent<AudioSource> ().volume > 0.4f) {
				gameMusic.GetComponent<AudioSource> ().volume = gameMusic.GetComponent<AudioSource> ().volume - Time.deltaTime * 0.5f;
			}
			if (car != null) {
				PlayerUpdate ();
			}
		}
		if (gameOver) {
			if (gameMusic && gameMusic.GetComponent<AudioSource> ().volume < 0.65f && gameMusic.GetComponent<AudioSource> ().volume != 0) {
				gameMusic.GetComponent<AudioSource> ().volume = gameMusic.GetComponent<AudioSource> ().volume + Time.deltaTime * 0.5f;
			}
			foreach (GameObject gasObj in toxicGas) {
				if (!gasObj.activeSelf) {
					gasObj.SetActive (true);
				}
				if (gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").a < 1f) {
					gasObj.GetComponent<MeshRenderer>().material.SetColor ("_TintColor", new Color (gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").r, gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").g, gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").b, gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").a + Time.deltaTime));
				}
			}
			if (cameraBGcolor.GetComponent<MeshRenderer> ().material.color.a < 1) {
				bgColorAlpha = bgColorAlpha + Time.deltaTime * 2;
				cameraBGcolor.GetComponent<MeshRenderer> ().material.color = new Color (cameraBGcolor.GetComponent<MeshRenderer> ().material.color.r, cameraBGcolor.GetComponent<MeshRenderer> ().material.color.g, cameraBGcolor.GetComponent<MeshRenderer> ().material.color.b, cameraBGcolor.GetComponent<MeshRenderer> ().material.color.a + Time.deltaTime * 2);
			}
			// This block runs once, because gameOverUI is activated at its end and that gates
			// re-entry.
			if (!gameOverUI.activeSelf) {
				// The best score is saved before the performance bonus is added below.
				if (PlayerPrefs.GetFloat ("best") < score) {
					PlayerPrefs.SetFloat ("best", score);
				}
				rewardButtonObject.SetActive (false);
				lookSupplyObject.SetActive (true);
				timeToNextReward.gameObject.SetActive (true);
				System.DateTime nextRewardTime = System.DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("sysString")));
				System.TimeSpan difference = nextRewardTime - System.DateTime.Now;
				// Rough labels: 150 s shows "3 minutes", 90 s "2 minutes" and 30 s "1 minute".
				// Under 1 s, the reward button replaces the countdown.
				if (difference.TotalSeconds > 120) {
					if (difference.TotalSeconds < 180) {
						timeToNextReward.text = "3 minutes";
					}
				}
				if (difference.TotalSeconds > 60) {
					if (difference.TotalSeconds < 120) {
						timeToNextReward.text = "2 minutes";
					}
				}
				if (difference.TotalSeconds < 60) {
					if (difference.TotalSeconds > 0) {
						timeToNextReward.text = "1 minute";
					}
				}
				if (difference.TotalSeconds < 1) {
					rewardButtonObject.SetActive (true);
					lookSupplyObject.SetActive (false);
					timeToNextReward.gameObject.SetActive (false);
				}
				cameraBGcolor.SetActive (true);
				skidding = false;
				// 50 points per kill and per near miss, so 4 kills and 6 near misses add 500.
				float performanceBonus = (totalKill + totalNearMiss) * 50;
				score = score + performanceBonus;
				gameOverBonus.text = "Performance bonus +" + performanceBonus;
				gameOverScore.text = "Score " + (int)score;
				gameOverEarnedCoin.text = "Earned\n" + EarnCash (score) + "$";
				gameOverWallet.text = "" + (PlayerPrefs.GetInt ("wallet") + EarnCash (score));
				cashToEarn = EarnCash (score);
				foreach (GameObject x in gameplayUI) {
					x.SetActive (false);
				}
				// The coin amount is computed again from the same final score, added to the saved
				// wallet and written to disk.
				PlayerPrefs.SetInt ("wallet", PlayerPrefs.GetInt ("wallet") + (int)EarnCash (score));
				PlayerPrefs.Save ();
				gameOverUI.SetActive (true);
				gameOverUI.GetComponent<Animation> ().clip.legacy = true;
				gameOverUI.GetComponent<Animation> ().Play ();
			}
		}
	}

	/// <summary>
	/// One coin per full thousand points plus one, with a minimum of 1. So 999 gives 1, 1000 gives
	/// 2 and 2500 gives 3.
	/// </summary>
	static float EarnCash (float score) {
		float value = 0;
		if (score < 1000) {
			value = 1;
		} else {
			value = (int)(score / 1000) + 1;
		}
		return value;
	}

	public void PlayerUpdate () {
		// Falling below y = -5 ends the game.
		if (car.gameObject.transform.position.y < -5 && !gameOver) {
			gameOver = true;
		}
		if (zCameraOffset > 11.5f) {
			zCameraOffset = zCameraOffset - Time.deltaTime * 3.5f;
		}
		// The camera is centred on x = 0 and trails the car by zCameraOffset. The front boundary
		// stays 150 units ahead of the car.
		Camera.main.transform.position = new Vector3 (0, Camera.main.transform.position.y, car.gameObject.transform.position.z - zCameraOffset);
		frontBoundary.transform.position = new Vector3 (0, 4.5f, car.gameObject.transform.position.z + 150);
		// A drift ends 0.2 s after its last report and pays skidScore times the multiplier. The
		// notice appears only above 150, so 200 at multiplier 2 shows +400.
		if (lastSkidTime + 0.2f < Time.time && skidding == true) {
			if (skidScore > 150) {
				Notification ("DRIFT +" + (int)(skidScore * bonusMultiplier));
			}
			score = score + skidScore * bonusMultiplier;
			skidScore = 0.0f;
			skidding = false;
		}

		// Amounts of 100 or less are kept and carry into the next jump.
		if (Time.time - lastCarOffGroundTime > 0.6f && jumpScore > 100) {
			Notification ("JUMP +" + jumpScore * bonusMultiplier * 5);
			AddScore (jumpScore * 5, "");
			jumpScore = 0;
		}

		// The z position is truncated to a whole unit. At most one point is granted per frame,
		// even if the car crosses several units.
		if ((int)car.gameObject.transform.position.z > lastZposition) {
			lastZposition = (int)(car.gameObject.transform.position.z);
			AddScore (1, "DISTANCE");
		}
		// Above the slow threshold, the damage rate resets and the gas fades out at 0.3 per
		// second, each object being deactivated once its alpha reaches zero.
		if (car.currentSpeed < 15) {
			SlowSpeed ();
		} else {
			slowSpeedDamage = 0;
			foreach (GameObject gasObj in toxicGas) {
				if (gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").a > 0) {
					gasObj.GetComponent<MeshRenderer>().material.SetColor ("_TintColor", new Color (gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").r, gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").g, gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").b, gasObj.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").a - Time.deltaTime * 0.3f));
				} else {
					if (gasObj.activeSelf) {
						gasObj.SetActive (false);
					}
				}
			}
			// The overlay alpha follows bgColorAlpha down at 0.5 per second. Below 0.5, the card
			// manager plays "OutCards" if it is not already animating.
			if (bgColorAlpha > 0) {
				cameraBGcolor.GetComponent<MeshRenderer> ().material.color = new Color (cameraBGcolor.GetComponent<MeshRenderer> ().material.color.r, cameraBGcolor.GetComponent<MeshRenderer> ().material.color.g, cameraBGcolor.GetComponent<MeshRenderer> ().material.color.b, bgColorAlpha);
				if (bgColorAlpha < 0.5f) {
					if (cardManager && !cardManager.GetComponent<Animation> ().isPlaying) {
						cardManager.GetComponent<Animation> ().Play ("OutCards");
					}
				}
				bgColorAlpha = bgColorAlpha - Time.deltaTime * 0.5f;
			} else {
				if (cameraBGcolor.activeSelf) {
					cameraBGcolor.SetActive (false);
				}
			}
		}
		// High speed turns on above speed 28 (112/4) and off below 24 (96/4). Between the two the
		// current state is kept.
		if (car.currentSpeed * 4f > 112f) {
			if (!highspeed) {
				Notification ("Highspeed bonus 2X score");
				car.windParticles.enableEmission = true;
				highspeed = true;
			}
		}
		if (car.currentSpeed * 4f > 112f) {
			AddScore (2 * Time.deltaTime, "HIGHSPEED");
			// At least two score labels are indexed here.
			scoreCount [0].color = bonusColor;
			scoreCount [0].fontSize = 34;
			scoreCount [1].fontSize = 34;
		} else if (car.currentSpeed * 4f < 96f) {
			if (highspeed) {
				bonusMultiplier = 1;
				scoreCount [0].color = normalColor;
				scoreCount [0].fontSize = 29;
				scoreCount [1].fontSize = 29;
				car.windParticles.enableEmission = false;
				highspeed = false;
			}
		}
		// Each milestone adds its flat amount once, unscaled by the multiplier. Several can fire
		// in the same frame.
		if (!reach500m) {
			if (car.gameObject.transform.position.z > 500) {
				score = score + 500;
				Notification ("500M TRAVELED +500");
				reach500m = true;
			}
		}
		if (!reach1000m) {
			if (car.gameObject.transform.position.z > 1000) {
				score = score + 1000;
				Notification ("1000M TRAVELED +1000");
				reach1000m = true;
			}
		}
		if (!reach2000m) {
			if (car.gameObject.transform.position.z > 2000) {
				score = score + 2000;
				Notification ("2000M TRAVELED +2000");
				reach2000m = true;
			}
		}
		if (!reach3000m) {
			if (car.gameObject.transform.position.z > 3000) {
				score = score + 3000;
				Notification ("3000M TRAVELED +3000");
				reach3000m = true;
			}
		}
		if (!reach4000m) {
			if (car.gameObject.transform.position.z > 4000) {
				score = score + 4000;
				Notification ("4000M TRAVELED +4000");
				reach4000m = true;
			}
		}
		if (!reach5000m) {
			if (car.gameObject.transform.position.z > 5000) {
				score = score + 5000;
				Notification ("5000M TRAVELED +5000");
				reach5000m = true;
			}
		}

		// After 1 s with no near miss, a combo above 2 pays 100 per miss times the multiplier, so
		// 4 gives +400. Smaller combos just reset.
		if (Time.time - lastNearMissTime > 1f && nearMissCombo != 0) {
			if (nearMissCombo > 2) {
				score = score + nearMissCombo * 100 * bonusMultiplier;
				Notification ("NEAR MISS COMBO +" + nearMissCombo * 100 * bonusMultiplier);
			}
			nearMissCombo = 0;
		}

		// Kill combos use the same 1 s window and payout rule.
		if (Time.time - lastKillTime > 1f && killCombo != 0) {
			if (killCombo > 2) {
				score = score + killCombo * 100 * bonusMultiplier;
				Notification ("KILL COMBO +" + killCombo * 100 * bonusMultiplier);
			}
			killCombo = 0;
		}
	}

	/// <summary>
	/// Increments wave, then sets counts from the table. Wave 2 appends the first special zombie
	/// twice, and waves 11 to 13 append the entries at indexes 5, 6 and 7. From wave 14 on, the
	/// counts stay as they were and nothing is appended.
	/// </summary>
	public void NextWave () {
		wave++;
		if (wave == 1) {
			zombieCount = 5;
			obstacleCount = 2;
			trafficCount = 2;
		}
		if (wave == 2) {
			zombieCount = 5;
			obstacleCount = 2;
			trafficCount = 2;
			scenarioManager.zombies.Add (scenarioManager.specialZombies [0]);
			scenarioManager.zombies.Add (scenarioManager.specialZombies [0]);
		}
		if (wave == 3) {
			zombieCount = 6;
			obstacleCount = 2;
			trafficCount = 2;
		}
		if (wave == 4) {
			zombieCount = 6;
			obstacleCount = 2;
			trafficCount = 2;
			scenarioManager.zombies.Add (scenarioManager.specialZombies [1]);
		}
		if (wave == 5) {
			zombieCount = 7;
			obstacleCount = 3;
			trafficCount = 2;
		}
		if (wave == 6) {
			zombieCount = 7;
			obstacleCount = 3;
			trafficCount = 2;
			scenarioManager.zombies.Add (scenarioManager.specialZombies [2]);
		}
		if (wave == 7) {
			zombieCount = 8;
			obstacleCount = 3;
			trafficCount = 3;
		}
		if (wave == 8) {
			zombieCount = 8;
			obstacleCount = 3;
			trafficCount = 3;
			scenarioManager.zombies.Add (scenarioManager.specialZombies [3]);
		}
		if (wave == 9) {
			zombieCount = 9;
			obstacleCount = 3;
			trafficCount = 3;
		}
		if (wave == 10) {
			zombieCount = 9;
			obstacleCount = 3;
			trafficCount = 3;
			scenarioManager.zombies.Add (scenarioManager.specialZombies [4]);
		}
		if (wave == 11) {
			zombieCount = 10;
			obstacleCount = 4;
			trafficCount = 3;
			scenarioManager.zombies.Add (scenarioManager.specialZombies [5]);
		}
		if (wave == 12) {
			zombieCount = 10;
			obstacleCount = 4;
			trafficCount = 4;
			scenarioManager.zombies.Add (scenarioManager.specialZombies [6]);
		}
		if (wave == 13) {
			zombieCount = 11;
			obstacleCount = 4;
			trafficCount = 4;
			scenarioManager.zombies.Add (scenarioManager.specialZombies [7]);
		}
	}
}
