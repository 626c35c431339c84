/*
 * Keeps one persistent object that, on start, activates Google Play Games when the google setting
 * is on and tries to sign in unless an earlier sign-in failed. The static isConnected flag links
 * the two halves: the asynchronous sign-in callback in Connect sets it, and the static
 * valid_achievement reads it before reporting anything to Google. valid_achievement records each
 * achievement in PlayerPrefs and sends it to either the Google or the Amazon service. Because the
 * PlayerPrefs flag is checked first, each achievement is sent at most once per device.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class GooglePlayServiceScript : MonoBehaviour {


    

    /// <summary>
    /// These statics are shared by every instance and survive scene loads; the static
    /// valid_achievement can only reach state held here, not instance fields.
    /// </summary>
    static bool exist = false;
    static bool isConnected = false;
    GameSettingsScript settings;
	public enum achievements {first_item, double_stars,triple_stars,legendary,arena_win,level_10,level_20, level_30};

	void Awake () 
	{
        if( ! exist )
        {
            exist = true;
            DontDestroyOnLoad( this.gameObject );
        }
        else
        {
            DestroyImmediate( this.gameObject );
        }

        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();


    }


	void Start () {


        if (GameSettingsScript.google)
        {

            PlayGamesPlatform.Activate();

            // GetInt returns 0 for a missing key, so sign-in is tried on a first run; once Connect
            // stores 1 after a failure, later starts skip automatic sign-in. Connect stays public
            // and can still be called directly.
            if (PlayerPrefs.GetInt("acceptConnectGPS") == 0 && isConnected == false)
            {
                Connect();
            }


        }


        if (GameSettingsScript.amazon)
        {

        }


    }



    void serviceNotReadyHandler(string error)
    {
        Debug.Log("@@ Service is not ready");

    }

    void serviceReadyHandler()
    {
        Debug.Log("@@ Service is ready");

    }

    void updateAchievementSucceeded(string achievementId)
    {


    }

    void updateAchievementFailed(string achievementId, string error)
    {


    }

    void OnEnable()
    {
       

    }



    public void Connect()
    {

        // The callback runs later, so isConnected is false until success is reported; any
        // valid_achievement call before then sends nothing on the Google path and sets no
        // PlayerPrefs flag, so it can be tried again.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                isConnected = true;
            }
            else
            {
                PlayerPrefs.SetInt("acceptConnectGPS", 1);
            }
        });


    }


	/// <summary>
	/// The Google branch is tested first, so when both platform flags are on and Google is
	/// connected, the Amazon branch never runs. Within a branch the else-if chain handles exactly
	/// one achievement per call. The PlayerPrefs flag is written before the report and the report
	/// result is not checked, so an achievement is never resent once its flag is 1.
	/// </summary>
	public static void valid_achievement(achievements my_a){

        if (GameSettingsScript.google && isConnected)
        {

            if (my_a == achievements.first_item && PlayerPrefs.GetInt("first_item_ac") == 0)
            {


                PlayerPrefs.SetInt("first_item_ac", 1);

				Report ("ACHIEVEMENT_ID_FIRST_ITEM");

            }


            else if (my_a == achievements.double_stars && PlayerPrefs.GetInt("double_stars_ac") == 0)
            {

                PlayerPrefs.SetInt("double_stars_ac", 1);

				Report ("ACHIEVEMENT_ID_DOUBLE_STARS");

            }

            else if (my_a == achievements.triple_stars && PlayerPrefs.GetInt("triple_stars_ac") == 0)
            {

                PlayerPrefs.SetInt("triple_stars_ac", 1);

				Report ("ACHIEVEMENT_ID_TRIPLE_STARS");

            }

            else if (my_a == achievements.legendary && PlayerPrefs.GetInt("legendary_ac") == 0)
            {

                PlayerPrefs.SetInt("legendary_ac", 1);

				Report ("ACHIEVEMENT_ID_LEGENDARY");

            }

            else if (my_a == achievements.arena_win && PlayerPrefs.GetInt("arena_win_ac") == 0)
            {

                PlayerPrefs.SetInt("arena_win_ac", 1);
				Report ("ACHIEVEMENT_ID_ARENA_WIN");

            }

            else if (my_a == achievements.level_10 && PlayerPrefs.GetInt("level_10_ac") == 0)
            {

                PlayerPrefs.SetInt("level_10_ac", 1);
				Report ("ACHIEVEMENT_ID_LEVEL_10");

            }

            else if (my_a == achievements.level_20 && PlayerPrefs.GetInt("level_20_ac") == 0)
            {

                PlayerPrefs.SetInt("level_20_ac", 1);
				Report ("ACHIEVEMENT_ID_LEVEL_20");

            }
            else if (my_a == achievements.level_30 && PlayerPrefs.GetInt("level_30_ac") == 0)
            {

                PlayerPrefs.SetInt("level_30_ac", 1);
                Report("ACHIEVEMENT_ID_LEVEL_30");

            }
        }
        else if (GameSettingsScript.amazon && AGSClient.IsServiceReady())
        {
            if (my_a == achievements.first_item && PlayerPrefs.GetInt("first_item_ac") == 0)
            {
                PlayerPrefs.SetInt("first_item_ac", 1);
            }
            else if (my_a == achievements.double_stars && PlayerPrefs.GetInt("double_stars_ac") == 0)
            {
                PlayerPrefs.SetInt("double_stars_ac", 1);
            }
            else if (my_a == achievements.triple_stars && PlayerPrefs.GetInt("triple_stars_ac") == 0)
            {
                PlayerPrefs.SetInt("triple_stars_ac", 1);
                AGSAchievementsClient.UpdateAchievementProgress("stars_3", 100f, 0);
            }
            else if (my_a == achievements.legendary && PlayerPrefs.GetInt("legendary_ac") == 0)
            {
                PlayerPrefs.SetInt("legendary_ac", 1);
                AGSAchievementsClient.UpdateAchievementProgress("legendary", 100f, 0);
            }
            else if (my_a == achievements.arena_win && PlayerPrefs.GetInt("arena_win_ac") == 0)
            {

                PlayerPrefs.SetInt("arena_win_ac", 1);
                AGSAchievementsClient.UpdateAchievementProgress("ranked", 100f, 0);

            }
            else if (my_a == achievements.level_10 && PlayerPrefs.GetInt("level_10_ac") == 0)
            {

                PlayerPrefs.SetInt("level_10_ac", 1);
                AGSAchievementsClient.UpdateAchievementProgress("level_10", 100f, 0);

            }
            else if (my_a == achievements.level_20 && PlayerPrefs.GetInt("level_20_ac") == 0)
            {

                PlayerPrefs.SetInt("level_20_ac", 1);
                AGSAchievementsClient.UpdateAchievementProgress("level_20", 100f, 0);

            }
            else if (my_a == achievements.level_30 && PlayerPrefs.GetInt("level_30_ac") == 0)
            {

                PlayerPrefs.SetInt("level_30_ac", 1);
                AGSAchievementsClient.UpdateAchievementProgress("level_30", 100f, 0);

            }
        }
	}



	/// <summary>
	/// With PlayGamesPlatform activated, the Unity Social API passes this to Play Games; 100.0
	/// means fully unlocked and the empty callback leaves the outcome unused.
	/// </summary>
	static void Report (string str) {
		Social.ReportProgress (str, 100.0, (bool success) => {
		});
	}



}
