/*
 * Runs the main menu. Start spawns one preview model per Car row from the database, seeds
 * PlayerPrefs on the first run and sets the audio mute state. It also shows either the reward
 * button or the countdown, and picks the login button or the cloud and ranking buttons by sign-in
 * state. The other public methods are button handlers that switch the visible window, load scenes,
 * sign in through Social and report the best score to a leaderboard.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using System;


using GooglePlayGames;

using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

public class MenuController : MonoBehaviour
{
    public GameObject[] gasUI;
    private GameObject[] vehicleWindowPrefabs;
    public GameObject congratulation;
    public GameObject dialogBox;
    public Text highscoreUI;

    public string rakingID;

    public GameObject lastWindow;
    public VehicleWindow vW;
    public CardWindow cW;
    public GunWindow gW;

    public Text timeToNextReward;
    public Transform prefabPoint;

    public GameObject lookSupplyObject;
    public GameObject rewardButtonObject;

    public GameObject cloudButton;
    public GameObject loginButton;
    public GameObject rankingButton;

    //This funcion logs in my user
    public void LoginButton()
    {
            // The callback shows the cloud and ranking buttons after a successful sign-in and only
            // the login button otherwise, matching the choice Start makes.
            Social.localUser.Authenticate((bool success) => { //When we are done, this block will be called	
				if(success)
				{
					//This is to control buttons
					cloudButton.SetActive(true);
					rankingButton.SetActive(true);
					loginButton.SetActive(false);
				}else{
					cloudButton.SetActive(false);
					rankingButton.SetActive(false);
					loginButton.SetActive(true);
				}
			});   
    }
    public void ButtonSound()
    {
        GetComponent<AudioSource>().Play();
    }

    public void ReloadHighscore()
    {
        // The best score is stored as a float and truncated, so 1234.9 shows as 1234.
        highscoreUI.text = (int)PlayerPrefs.GetFloat("best") + "";
    }

    void Start()
    {
        // Runs first because it opens and closes the database itself.
        LoadPrefabs();

        // timeScale is global and survives scene loads, so it is reset to normal speed here.
        Time.timeScale = 1;
       

        if (GameObject.FindGameObjectWithTag("GameMusic"))
        {
            Destroy(GameObject.FindGameObjectWithTag("GameMusic"));
        }

        // GetInt returns 0 for a missing key, so this branch runs only until notFirstPlay is
        // written.
        if (PlayerPrefs.GetInt("notFirstPlay") == 0)
        {
            congratulation.SetActive(true);

            PlayerPrefs.SetInt("currentCarID", 10);
            PlayerPrefs.SetString("currentColor", "0.8,0.8,0.8,1");
            PlayerPrefs.SetInt("wallet", 2000);
            // Storing the current time makes the reward available at once, because the check below
            // then sees a difference under one second.
            PlayerPrefs.SetString("sysString",System.DateTime.Now.AddSeconds(0).ToBinary()+"");
				PlayerPrefs.SetInt("onlyButtons",1);
            PlayerPrefs.SetInt("notFirstPlay",1);
        }

        GetComponent<Animator>().SetTrigger("Boot");

        // Needs at least three entries in gasUI.
        gasUI[0].GetComponent<Animator>().speed = 0.2f;
        gasUI[1].GetComponent<Animator>().speed = 0.3f;
        gasUI[2].GetComponent<Animator>().speed = 1.5f;


        highscoreUI.text = (int)PlayerPrefs.GetFloat("best") + "";

        if (PlayerPrefs.GetInt("disableAudio") == 1)
        {
            if (GameObject.FindGameObjectWithTag("BGMusic"))
            {
                GameObject.FindGameObjectWithTag("BGMusic").GetComponent<AudioSource>().mute = true;
            }

            // Only the muted case touches the listener. It is not re-enabled in the other branch.
            Camera.main.gameObject.GetComponent<AudioListener>().enabled = false;
        }
        else
        {
            if (GameObject.FindGameObjectWithTag("BGMusic"))
            {
                GameObject.FindGameObjectWithTag("BGMusic").GetComponent<AudioSource>().mute = false;
            }
        }


        var nextRewardTime = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("sysString")));

        // sysString holds the time of the next reward. If that time is 30 seconds ahead, the
        // difference is 30, so the countdown is shown instead of the button.
        if ((nextRewardTime - System.DateTime.Now).TotalSeconds < 1)
        {
            rewardButtonObject.SetActive(true);
            lookSupplyObject.SetActive(false);
            timeToNextReward.gameObject.SetActive(false);
        }
        else
        {
            rewardButtonObject.SetActive(false);
            lookSupplyObject.SetActive(true);
            timeToNextReward.gameObject.SetActive(true);
        }

			
			if(!GameManager.Instance.Authenticated)
			{
				cloudButton.SetActive(false);
				rankingButton.SetActive(false);
				loginButton.SetActive(true);
			}else{
				loginButton.SetActive(false);
				cloudButton.SetActive(true);
				rankingButton.SetActive(true);
			}
    }

    public void LoadPrefabs()
    {
        Database db = GetComponent<Database>();
        db.OpenDB("DR.db");
        db.windowReader = db.BasicQuery("SELECT * FROM Car");

        while (db.windowReader.Read())
        {
            // Each prefab is looked up by the row's ID, named after its Name column, shrunk to 60%
            // and parented under prefabPoint.
            GameObject carPrefab = Resources.Load("Prefab/Car/" + int.Parse(db.windowReader["ID"] + ""), typeof(GameObject)) as GameObject;
            GameObject obj = Instantiate(carPrefab, prefabPoint.transform.position, prefabPoint.transform.rotation) as GameObject;
            obj.name = db.windowReader["Name"] + "";
            obj.transform.localScale =  obj.transform.localScale * 0.6f;

            obj.transform.parent = prefabPoint.transform;
        }
        db.CloseDB();
    }

    public void RefreshWindow(GameObject w)
    {
        cW.ClearWindow();
        vW.ClearWindow();

        // lastWindow is null on the first call, so nothing is hidden then.
        if (lastWindow)
        lastWindow.SetActive(false);
        lastWindow = w;
        w.SetActive(true);
    }

    public void StartButton()
    {
        GetComponent<Animator>().SetTrigger("Start");
    }

    public void LoadScene(int s)
    {
        if (GameObject.FindGameObjectWithTag("BGMusic"))
        {
            GameObject.FindGameObjectWithTag("BGMusic").GetComponent<AudioSource>().mute = true;
        }

        // s is a scene build index. The menu music is muted before the load.
        Application.LoadLevel(s);
    }

    public void EnableObj(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void DisableObj(GameObject obj)
    {
        obj.SetActive(false);
    }
		
		public void RankingButton()
    {
			// The leaderboard is shown only after the score report succeeds. The cast requires
			// PlayGamesPlatform to be the active social platform.
			Social.ReportScore((int)PlayerPrefs.GetFloat("best"), "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
				if(success)
				{
					((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
				}
			});
    }

}
