/*
 * Loads the player's saved progress from ObscuredPrefs and PlayerPrefs once, in Awake, and exposes
 * each value through a property whose setter writes the new value straight back to storage.
 * Several setters also raise the static OnValueChange event so listeners can refresh, and some
 * clamp the value or bump a side counter. addExperience works through myLevel and myCurrExp to
 * apply the level curve and unlock level achievements. Only the first instance survives scene
 * loads, because the static exist flag makes later copies destroy themselves.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;

public class GameSettingsScript : MonoBehaviour
{
   
    public delegate void RefreshValue();
    /// <summary>
    /// Raised by the setters of myGold, myChest, myNewChest, myWinGame, myPlayGame and myWinArena;
    /// the other setters persist their value without raising it.
    /// </summary>
    public static event RefreshValue OnValueChange;

    ObscuredInt nbr_chest;
    ObscuredInt nbr_chest_new;
    ObscuredInt gold;
    ObscuredInt level;
    ObscuredInt curr_exp;
    ObscuredBool on_arena;
	ObscuredBool boost;

    ObscuredInt win_arena;
    ObscuredInt defeat_arena;

    ObscuredInt win_game;
    ObscuredInt play_game;
    ObscuredInt players_kill;
    /// <summary>
    /// Set to 50 at the start of every addExperience call, so the experience needed to finish the
    /// current level is level * 50.
    /// </summary>
    int xpByLevel;
    /// <summary>
    /// Static, so it is shared by every instance and stays true after the first Awake for the rest
    /// of the app's run.
    /// </summary>
    static bool exist;

    public static  float game_version;

    public static string google_play_link = "market://details?id=com.zenvatragames.fightkubmultiplayer";
    public static string amazon_link = "amzn://apps/android?p=com.zenvatragames.dailykitten";    

    /// <summary>
    /// Read in Awake to pick the store link held in google_play_link; apple is checked before
    /// amazon, so if both were true the amazon link would win.
    /// </summary>
    public static bool google = true;
    public static bool amazon = false;
    public static bool apple = false;


    /// <summary>
    /// countWin is persisted and grows through myWinGame, while countGame is reset to 0 in every
    /// Awake and so counts only this session's games.
    /// </summary>
    int countWin;
    int countGame;
    int countRankedWin;
    /// <summary>
    /// savRankedWin and lastEnemy live only in memory; their properties never write them to
    /// storage.
    /// </summary>
    int savRankedWin;
    int ratingRanked;
    string ratingCup;
    int lastEnemy;
    public static string facebook_link;
    public static string ios_link;
    int countArrow;

    public  int allGamesPlayed;
    public float gameTime;

    public int countProjectiles;
    public int countKill;
    public int countDead;
    public int countJump;

    void Awake () {

        // The first instance keeps itself across scene loads, and any later instance removes its
        // own game object.
        if (!exist) {
            exist = true;
            DontDestroyOnLoad (gameObject);
        } else {
            DestroyImmediate (gameObject);
        }

        Application.targetFrameRate = 60;
        ImmersiveMode.AddCurrentActivity();

        game_version = 0.6f;
        // These defaults define a fresh profile: level 1, rating 1500, cup "wood", and zero or
        // false for everything else.
        nbr_chest = ObscuredPrefs.GetInt ("device_test", 0);
        nbr_chest_new = ObscuredPrefs.GetInt ("device_test_new", 0);

        gold = ObscuredPrefs.GetInt ("device_PO", 0);
        level = ObscuredPrefs.GetInt ("device_ID", 1);
        curr_exp = ObscuredPrefs.GetInt ("device_prop", 0);

        boost = ObscuredPrefs.GetBool ("device_boost", false);
        on_arena = ObscuredPrefs.GetBool ("device_ar", false);

        win_arena = ObscuredPrefs.GetInt ("device_wa", 0);
        defeat_arena = ObscuredPrefs.GetInt ("device_wd", 0);
        win_game = ObscuredPrefs.GetInt ("device_wgq", 0);

        play_game = ObscuredPrefs.GetInt ("device_pgq", 0);
        players_kill = ObscuredPrefs.GetInt ("device_pkq", 0);

        countWin = ObscuredPrefs.GetInt ("countWin", 0);

        countRankedWin = ObscuredPrefs.GetInt ("countRankedWin", 0);
        ratingRanked = ObscuredPrefs.GetInt ("ratingRanked", 1500);
        ratingCup = ObscuredPrefs.GetString ("ratingCup", "wood");
        countGame = 0;
        // allGamesPlayed and countArrow use plain PlayerPrefs rather than ObscuredPrefs, so their
        // keys must be read and written through PlayerPrefs as well.
        allGamesPlayed = PlayerPrefs.GetInt("allGamesPlayed", 0);
        countArrow = PlayerPrefs.GetInt("countArrow", 0);
        gameTime = ObscuredPrefs.GetFloat("gameTime", 0);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;



        if (apple) {
            google_play_link = "https://itunes.apple.com/us/app/fight-kub-multiplayer-pvp/idYOUR_APP_STORE_ID?ls=1&mt=8";
        }

        if (amazon)
        {
            google_play_link = "amzn://apps/android?p=com.zenvatragames.fightkubmultiplayer";
        }


    }

	void Start () {

	}

    void OnDestroy(){
        // Flushes pending PlayerPrefs writes, such as allGamesPlayed and countArrow, when this
        // object is destroyed.
        PlayerPrefs.Save();
    }

    public float myGameTime {

        get{
            return gameTime;
        }

        set{
            gameTime = value;
            ObscuredPrefs.SetFloat("gameTime", gameTime);
        }

    }

    public int myLastEnemy {

        get{

            return lastEnemy;

        }


        set
        {
            lastEnemy = value;
        }
        
    }


    public int SaveRankedWin {


        get{
            return savRankedWin;
        }

        set
        {
            savRankedWin = value;
        }

    }

     public int myRankedWin {

           get {

               return countRankedWin;

           }

           set {
                countRankedWin = value;
                ObscuredPrefs.SetInt("countRankedWin", countRankedWin);
           }

       }


    public string myCup {

           get {

               return ratingCup;

           }

           set {
                ratingCup = value;
                ObscuredPrefs.SetString("ratingCup", ratingCup);
           }

       }


    public int myRating {

           get {

               return ratingRanked;

           }

           set {
                ratingRanked = value;
                ObscuredPrefs.SetInt("ratingRanked", value);
           }

       }


    public int myAllGames
    {

        get
        {

            return allGamesPlayed;

        }

        set
        {
            allGamesPlayed = value;
            PlayerPrefs.SetInt("allGamesPlayed", allGamesPlayed);

        }

    }



	public int myPlayersKill {

		get {

			return players_kill;

		}

		set
        {

            players_kill = value;

            // The stored kill count saturates at 25; for example, setting 30 keeps and persists
            // 25.
            if (players_kill > 25)
                players_kill = 25;

			ObscuredPrefs.SetInt ("device_pkq", players_kill);

		}

	}

    public int CountArrow
    {

        get
        {

            return countArrow;

        }

        set
        {

            // The assigned value is not used: every assignment, whether CountArrow = 0 or
            // CountArrow++, adds exactly one to the stored count.
            countArrow++;

            PlayerPrefs.SetInt("countArrow", countArrow);

        }


    }

	public int myWinGame {

		get {

			return win_game;

		}

		set {
            // Every assignment counts one win in countWin whatever the value, while win_game
            // itself is capped at 3; going from 3 to 4 stores 3 but countWin still grows.
            countWin++;

            win_game = value;

            if (win_game > 3)
                win_game = 3;

			ObscuredPrefs.SetInt ("device_wgq", win_game);
            ObscuredPrefs.SetInt("countWin", countWin);

            OnValueChange();


		}

	}


    public int getWin(){

        print ("countWin " + countWin);

        return countWin;
    }



	public int myPlayGame {

		get{

			return play_game;

		}

		set{

            // Each assignment adds one to the session counter and, through the myAllGames setter,
            // to the persisted lifetime total, before storing play_game capped at 10.
            countGame++;
            myAllGames++;
			play_game = value;

			if (play_game > 10) 
				play_game = 10;

			ObscuredPrefs.SetInt ("device_pgq", play_game);

            OnValueChange();

		}

	}

    public int getNbrGames()
    {

        return countGame;
    }


	public int myWinArena {

		get{

			return win_arena;

		}

		set{
                print ("new value win " + value);

			win_arena  = value;

			ObscuredPrefs.SetInt ("device_wa", value);
            OnValueChange();
		}

	}

    public int myDefeatArena
    {

        get
        {

            return defeat_arena;

        }

        set
        {
            print("new value DEFEAT " + value);

            defeat_arena = value;

            ObscuredPrefs.SetInt("device_wd", value);
        }

    }

	public bool myArena {

		get{

			return on_arena;

		}

		set{

			on_arena = value;

			ObscuredPrefs.SetBool ("device_ar", value);
		}

	}

	public int myLevel {

		get{

			return level;

		}

		set{

			level  = value;

			ObscuredPrefs.SetInt ("device_ID", value);
		}

	}




	public int myChest {

		get {

			return nbr_chest;

		}

		set {

			nbr_chest = value;

			ObscuredPrefs.SetInt ("device_test", value);
            OnValueChange();
		}

	}

    public int myNewChest {

        get {

            return nbr_chest_new;

        }

        set {

            nbr_chest_new = value;

            ObscuredPrefs.SetInt ("device_test_new", value);
            OnValueChange();
        }

    }



	public int myGold {

		get {

			return gold;

		}

		set {

			gold = value;

			ObscuredPrefs.SetInt ("device_PO", value);

            OnValueChange();
		}

	}




    public void addExperience(int exp)
	{

        xpByLevel = 50;

        // Level 30 is the cap; once it is reached, further experience is dropped.
        if (myLevel == 30)
            return;

        // Experience that overshoots the threshold is split in two. For example, at level 2
        // (threshold 100) with 90 current and 30 gained, diff is 20: addExperience(10) hits
        // exactly 100 and levels up, and addExperience(20) then starts level 3 at 20 of 150.
        if (curr_exp + exp > level * xpByLevel) {

            int diff = curr_exp + exp - (level * xpByLevel);

            addExperience (exp - diff);
            addExperience (diff);

        } else if (curr_exp + exp == level * xpByLevel) {

            // Going through the property persists the new level at once. Achievements fire only
            // when level 10, 20 or 30 is reached exactly.
            myLevel++;

            if (myLevel == 10)
            {
                GooglePlayServiceScript.valid_achievement(GooglePlayServiceScript.achievements.level_10);
            }
            else if (myLevel == 20)
            {
                GooglePlayServiceScript.valid_achievement(GooglePlayServiceScript.achievements.level_20);
            }
            else if (myLevel == 30)
            {
                GooglePlayServiceScript.valid_achievement(GooglePlayServiceScript.achievements.level_30);
            }
            
			// Progress resets to zero here because the split above only ever sends the exact
			// remainder needed to reach the threshold.
			myCurrExp = 0;

			print ("LEVELUP b" );


		} else {

			myCurrExp += exp;
			print ("myCurrExp " + myCurrExp);

		}



	}

	public int myCurrExp {

		get {

			return curr_exp;


		}

		set {

			curr_exp = value;
			ObscuredPrefs.SetInt ("device_prop", value);

		}

	}


	public bool myBoost{

		get{

			return boost;

		}

		set{

			boost = value;

			ObscuredPrefs.SetBool ("device_boost", value);

		}


	}





}
