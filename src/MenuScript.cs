/*
 * Runs the main menu's panel navigation. Each button handler turns entries of all_menu on or off
 * and moves the menu camera to a matching position. When no "pseudo" pref is stored, OnEnable
 * forces the name-creation panel. Once a name exists and the cached "tutorial_fk" value is 0, the
 * tutorial scene loads instead. After a scene load with a GameStateScript state other than none,
 * the stats panel shows, and leaving it may offer a one-time rating prompt. Every Play handler
 * sets the static GameStateScript fields before loading "waiting", because statics survive the
 * scene change.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{

    public CameraMenuScript cameraMenu;
    /// <summary>
    /// Panels are addressed by fixed index, so this needs at least 12 entries. Index 2 is shown
    /// with the lobby camera position, 3 with game stats, and 8 by Move_mode.
    /// </summary>
    public GameObject[] all_menu;
    /// <summary>
    /// Input text read by AcceptCreate. The stored name is displayed through pseudo, not here.
    /// </summary>
    public Text pseudoField;
    public Text pseudo;
    public ShopScript shopScript;

    public GameObject ui_error_create;

    public GameObject panel_leave;
    public GameObject panel_settings;
    public GameObject panel_rate;

    public Text game_key;
    public GameObject error_label_game_key;

    public MenuTutorialScript tutorialScript;

    GameSettingsScript settings;

    /// <summary>
    /// Holds "tutorial_fk" as read once in Awake, so later changes to that pref in this scene are
    /// not seen by Start, Move_mode or AcceptCreate.
    /// </summary>
    int tutorial;

    void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        tutorial = PlayerPrefs.GetInt("tutorial_fk", 0);
    }

    void OnEnable()
    {
        // Time.timeScale persists across scene loads, so it is reset here whatever value an
        // earlier scene left.
        Time.timeScale = 1;

        // With no stored name, the creation panel (1) replaces the lobby (2) and panel 7.
        if (PlayerPrefs.GetString("pseudo", string.Empty) == string.Empty)
        {
            cameraMenu.curr_position = CameraMenuScript.position.create;
            all_menu[7].SetActive(false);
            all_menu[2].SetActive(false);
            all_menu[1].SetActive(true);
        }

        // Only for a menu visit that did not come from a game. Start_Tutorial checks its own prefs
        // before doing anything.
        if (GameStateScript.curr_state == GameStateScript.state.none && all_menu[2].activeInHierarchy)
        {
            tutorialScript.Start_Tutorial();
        }
    }

    void Start()
    {
        if (PlayerPrefs.GetString("pseudo", string.Empty) != string.Empty)
        {
            pseudo.text = PlayerPrefs.GetString("pseudo", string.Empty);

            // The state is set before LoadLevel so the tutorial scene can read it from the
            // statics.
            if (tutorial == 0)
            {
                GameStateScript.curr_state = GameStateScript.state.tutorial;
                GameStateScript.curr_game = GameStateScript.game.tutorial;
                Application.LoadLevel("tutorial");
            }
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // A state other than none means a game just ended, so its stats are shown instead of the
        // tutorial.
        if (GameStateScript.curr_state != GameStateScript.state.none)
        {
            Show_game_stats();
        }
        else
        {
            if (all_menu[2].activeInHierarchy)
                tutorialScript.Start_Tutorial();
        }
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, so this repeats each frame; re-activating
        // an active panel has no further effect.
        if (Input.GetKey(KeyCode.Escape))
        {
            Show_panel_leave();
        }
    }

    #region others
    public void Leave_application()
    {
        Application.Quit();
    }

    public void Show_panel_leave()
    {
        panel_leave.SetActive(true);
    }

    public void Hide_panel_leave()
    {
        panel_leave.SetActive(false);
    }

    public void Show_panel_settings()
    {
        panel_settings.SetActive(true);
    }

    public void Hide_panel_settings()
    {
        panel_settings.SetActive(false);
    }
    #endregion

    public void Play()
    {

    }

    /// <summary>
    /// Returns to the lobby by hiding indices 0–9 except 2 and 7. Indices 7, 10 and 11 keep their
    /// current state.
    /// </summary>
    public void Show_menu()
    {
        all_menu[0].SetActive(false);
        all_menu[1].SetActive(false);
        all_menu[3].SetActive(false);
        all_menu[4].SetActive(false);
        all_menu[5].SetActive(false);
        all_menu[6].SetActive(false);
        all_menu[8].SetActive(false);
        all_menu[9].SetActive(false);

        all_menu[2].SetActive(true);


        cameraMenu.curr_position = CameraMenuScript.position.lobby;
    }


    public void Show_game_stats()
    {
        all_menu[2].SetActive(false);

        all_menu[3].SetActive(true);

        cameraMenu.curr_position = CameraMenuScript.position.game_stats;
    }

    public void game_stats_to_lobby()
    {
        // Ranked games return to panel 9, the same panel Show_arena opens, instead of the lobby.
        if (GameStateScript.curr_game == GameStateScript.game.ranked)
        {
            all_menu[3].SetActive(false);
            all_menu[9].SetActive(true);
        }
        else
        {
            // Win counts must be exactly 5, 15 or 30 when this runs, and each prompt has its own
            // pref so it shows at most once. Only the 15 and 30 prompts also respect "no_rate".
            // Example: with 15 wins, "Propos_rate10" 0 and "no_rate" 0, the flag becomes 1 and the
            // panel opens.
            if (settings.getWin() == 5 && PlayerPrefs.GetInt("Propos_rate3", 0) == 0)
            {
                PlayerPrefs.SetInt("Propos_rate3", 1);
                panel_rate.SetActive(true);
            }
            else if (settings.getWin() == 15 && PlayerPrefs.GetInt("Propos_rate10", 0) == 0 && PlayerPrefs.GetInt("no_rate", 0) == 0)
            {
                PlayerPrefs.SetInt("Propos_rate10", 1);
                panel_rate.SetActive(true);
            }
            else if (settings.getWin() == 30 && PlayerPrefs.GetInt("Propos_rate30", 0) == 0 && PlayerPrefs.GetInt("no_rate", 0) == 0)
            {
                PlayerPrefs.SetInt("Propos_rate30", 1);
                panel_rate.SetActive(true);
            }

            if (tutorialScript.activate)
            {
                tutorialScript.Start_Tutorial();
            }

            all_menu[3].SetActive(false);
            all_menu[2].SetActive(true);
        }

        cameraMenu.curr_position = CameraMenuScript.position.lobby;
    }

    /// <summary>
    /// Uses the game_stats camera position, not a separate one.
    /// </summary>
    public void Move_inventory()
    {
        all_menu[2].SetActive(false);
        all_menu[4].SetActive(true);

        cameraMenu.curr_position = CameraMenuScript.position.game_stats;
    }

    public void Move_mode()
    {
        // Mode selection is blocked while the cached tutorial value is 0.
        if (tutorial == 0)
            return;

        all_menu[2].SetActive(false);

        all_menu[9].SetActive(false);
        all_menu[11].SetActive(false);
        all_menu[10].SetActive(false);

        all_menu[8].SetActive(true);

        cameraMenu.curr_position = CameraMenuScript.position.lobby;
    }

    public void Move_duel()
    {
        all_menu[8].SetActive(false);
        all_menu[11].SetActive(true);

        cameraMenu.curr_position = CameraMenuScript.position.lobby;
    }

    public void Move_friends()
    {
        all_menu[8].SetActive(false);
        all_menu[10].SetActive(true);

        cameraMenu.curr_position = CameraMenuScript.position.lobby;
    }

    public void Move_shop()
    {
        all_menu[2].SetActive(false);
        // Panel 6 is hidden as well, so the shop can also be entered from the chest-opening panel.
        all_menu[6].SetActive(false);

        all_menu[5].SetActive(true);

        cameraMenu.curr_position = CameraMenuScript.position.buy_chest;
        shopScript.Show_shop();
    }

    public void Move_open()
    {
        all_menu[2].SetActive(false);

        all_menu[6].SetActive(true);

        cameraMenu.curr_position = CameraMenuScript.position.open_chest;
    }

    public void AcceptCreate()
    {
        // Any non-empty text passes, including whitespace only.
        if (pseudoField.text.Length >= 1)
        {
            PlayerPrefs.SetString("pseudo", pseudoField.text);
            pseudo.text = PlayerPrefs.GetString("pseudo", string.Empty);

            if (tutorial == 0)
            {
                GameStateScript.curr_state = GameStateScript.state.tutorial;
                GameStateScript.curr_game = GameStateScript.game.tutorial;
                Application.LoadLevel("tutorial");
            }
        }
        else
        {
            ui_error_create.SetActive(true);
        }
    }

    public void Show_arena()
    {
        all_menu[8].SetActive(false);

        all_menu[9].SetActive(true);
        cameraMenu.curr_position = CameraMenuScript.position.lobby;
    }

    public void JoinFriends()
    {
        // Only six-character keys are accepted. The key is upper-cased, so "ab12cd" is stored as
        // "AB12CD".
        if (game_key.text != string.Empty && game_key.text.Length == 6)
        {
            GameStateScript.game_key = game_key.text.ToUpper();
            GameStateScript.curr_game = GameStateScript.game.friends;

            Application.LoadLevel("waiting");
        }
        else
        {
            error_label_game_key.SetActive(true);
        }
    }

    public void PlayWithFriends()
    {
        GameStateScript.curr_game = GameStateScript.game.friends;
        // Clears any key left by an earlier join, so the waiting scene gets an empty key on this
        // path.
        GameStateScript.game_key = string.Empty;

        Application.LoadLevel("waiting");
    }

    public void PlayOnlineDuel()
    {
        GameStateScript.curr_game = GameStateScript.game.duel;
        Application.LoadLevel("waiting");
    }

    public void PlayOnlineRanked()
    {
        // Copies the arena win count and snapshots myRankedWin before leaving, so both values as
        // of entering the match are available after the scene change.
        GameStateScript.curr_win = settings.myWinArena;
        settings.SaveRankedWin = settings.myRankedWin;
        GameStateScript.curr_game = GameStateScript.game.ranked;
        Application.LoadLevel("waiting");
    }
    public void PlayOnlineFfa()
    {
        GameStateScript.curr_game = GameStateScript.game.ffa;
        Application.LoadLevel("waiting");
    }
}
