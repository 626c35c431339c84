/*
 * Keeps the scoreboard for a networked match, ends the match, and returns to the menu. New_player
 * fills score entries in arrival order. Player_score and Player_decrease find an entry by its id
 * string, change its score, and re-sort the board. A score of 3 in ranked or duel, or 6 in ffa,
 * sets the static over flag and calls Game_over, which stops bots and players, sets
 * GameStateScript.curr_state for the local player, then loads "menu" and disconnects. Update also
 * polls ping and can slow Time.timeScale on all clients through RPCs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreScript : Photon.MonoBehaviour {

    /// <summary>
    /// Slot positions indexed by arrival order; pos[nbr_player] must exist for each new player.
    /// </summary>
    public  Vector3[]               pos;
    public  GameObject              playerScoreUI;
    /// <summary>
    /// Four slots, but only the first nbr_player are filled. Every loop breaks at nbr_player so it
    /// never reads an empty slot.
    /// </summary>
    PlayerScoreUIScript[]           playersScore;
    public  int                     nbr_player;

    public  Animator                finishAnimation;
    public  GameObject              joystick_move;
    public  GameObject              joystick_arrow;
    public  GameObject[]            allPlayers;
    public  bool                    againstBot;
    public  Text                    description_game;
    public static bool              over;
    GameSettingsScript              settings;
    /// <summary>
    /// isSlow is set on every client by the GameSpeed RPC. masterSlow is set only on the client
    /// that sent the slow-down, so only that client sends the restore.
    /// </summary>
    bool                            isSlow, masterSlow;
    GoogleAnalyticsV3               googleAnalytics;
    GameObject                      logo_latency;
    /// <summary>
    /// Cleared while a Check_ping coroutine is waiting, so Update starts at most one at a time.
    /// </summary>
    bool                            checkP = true;
    float startTime;

    /// <summary>
    /// Static, so it outlives scene loads; Awake sets it back to zero for each match.
    /// </summary>
    public static int countArrowBot = 0;

	void Awake ()
    {
        playersScore = new PlayerScoreUIScript[4];
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        // countKill is per match and reset here; myPlayersKill is not reset, because it is the
        // running total the quests use.
        settings.countKill = 0;
        if(GameObject.Find("GAv3"))
        {
            googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
        }

        logo_latency = GameObject.Find("icon_latency");
        logo_latency.SetActive(false);
        // over is static and would stay true from the last match if it were not cleared here.
        over = false;

        countArrowBot = 0;
	}

        void OnEnable()
        {
            if(GameStateScript.curr_game == GameStateScript.game.ranked || GameStateScript.curr_game == GameStateScript.game.duel)
            {
                description_game.text = LanguageScript.get_string(134);
            }
            else
            {
                description_game.text = LanguageScript.get_string(135);
            }
        }

    [PunRPC]
    public void New_player(string id, string pseudo)
    {
        // The slot is nbr_player at call time, so the third call uses pos[2] and playersScore[2]
        // and then raises nbr_player to 3.
        GameObject newPlayer = Instantiate(playerScoreUI , Vector3.zero , Quaternion.identity) as GameObject;
        newPlayer.transform.parent = transform;
        newPlayer.transform.localScale = new Vector3(1,1,1);
        newPlayer.transform.localPosition = pos[nbr_player];
        PlayerScoreUIScript myS = newPlayer.GetComponent<PlayerScoreUIScript>();
        myS.pos = nbr_player;
        playersScore[nbr_player] = myS;
        myS.Define_id(id);
        myS.Define_pseudo(pseudo);
        nbr_player ++;
    }

    public void Player_score(string id)
    {
        int verif = 0;
        // The local player is matched by the string form of its Photon ID: ID 2 matches "2".
        if(id == PhotonNetwork.player.ID+string.Empty)
        {
            settings.countKill ++;
            settings.myPlayersKill ++;
        }

        // Scores credited to id "9" are also counted in countArrowBot.
        if(id == "9")
        {
            countArrowBot ++;
        }

        if(over == false)
        {
            foreach(PlayerScoreUIScript scorePlayer in playersScore)
            {
                if(verif == nbr_player)
                {
                    break;
                }
                if(scorePlayer.id_player == id)
                {
                    scorePlayer.Increase_score();
                    
                    // A match ends at 3 points in ranked and duel, and at 6 in ffa. over stops
                    // any further scoring.
                    if((scorePlayer.GetScore() >= 3 && (GameStateScript.curr_game == GameStateScript.game.ranked || GameStateScript.curr_game == GameStateScript.game.duel)) || (scorePlayer.GetScore() >= 6 && GameStateScript.curr_game == GameStateScript.game.ffa))
                    {
                        // over is set before Game_over, so any later Player_score or
                        // Player_decrease call changes nothing.
                        over = true;
                        Game_over(false);
                    }
                }
                    
                verif ++;
            }

            // Re-sorting after each change keeps the on-screen order in step with the scores.
            Sort_score();
        }
    }

    public void Player_decrease(string id)
    {
        int verif = 0;
        if(over == false)
        {
            foreach(PlayerScoreUIScript scorePlayer in playersScore)
            {
                if(verif == nbr_player)
                {
                    break;
                }
                if(scorePlayer.id_player == id)
                {
                    scorePlayer.Decrease_score();
                }
                verif ++;
            }

            Sort_score();
        }
    }

    public bool isOver()
    {
        return over;
    }


    /// <summary>
    /// forceWin true skips the score check and gives the local player the win state for the current
    /// mode.
    /// </summary>
    public void Game_over(bool forceWin)
    {
        joystick_move.SetActive(false);
        joystick_arrow.SetActive(false);

        int verif = 0;
        finishAnimation.gameObject.SetActive(true);
        finishAnimation.Play(0);
        // allPlayers is refreshed here because StopBot and StopPlayers both iterate it.
        allPlayers = GameObject.FindGameObjectsWithTag("Player");
        StopBot();
        StopPlayers();
        // Adds the seconds since the scene loaded plus a fixed 15: a 120 s match adds 135.
        settings.myGameTime += Time.timeSinceLevelLoad + 15f;
        
        if(!forceWin)
        {
            foreach(PlayerScoreUIScript scorePlayer in playersScore)
            {
                if(verif == nbr_player)
                {
                    break;
                }
                // Only the local player's entry decides curr_state; other entries are only logged.
                if(scorePlayer.id_player == PhotonNetwork.player.ID+string.Empty)
                {
                    if(GameStateScript.curr_game == GameStateScript.game.duel)
                    {
                        if(scorePlayer.GetScore()>=3 || forceWin)
                        {
                            if(WaitingRoomScript.againstBot)
                            {
                                googleAnalytics.LogEvent("Bot","Game","Win",1);
                            }
                            GameStateScript.curr_state = GameStateScript.state.win_1vs1;
                        }
                        else
                        {
                            if(WaitingRoomScript.againstBot)
                            {
                                googleAnalytics.LogEvent("Bot","Game","Defeat",1);
                            }
                            GameStateScript.curr_state = GameStateScript.state.defeat_1vs1;
                        }
                        
                    }
                    if(GameStateScript.curr_game == GameStateScript.game.ffa)
                    {
                        if(scorePlayer.GetScore() >= 6 || forceWin)
                        {
                            GameStateScript.curr_state = GameStateScript.state.win_ffa_1;
                        }
                        else
                        {
                            GameStateScript.curr_state = GameStateScript.state.defeat_ffa;
                        }
                        
                    }
                    if(GameStateScript.curr_game == GameStateScript.game.ranked)
                    {
                        if(scorePlayer.GetScore()>= 3 || forceWin)
                        {
                            if(WaitingRoomScript.againstBot)
                            {
                                googleAnalytics.LogEvent("Bot","Game","Win",1);
                            }
                            GameStateScript.curr_state = GameStateScript.state.win_ranked;
                        }
                        else
                        {
                            if(WaitingRoomScript.againstBot)
                            {
                                googleAnalytics.LogEvent("Bot","Game","Defeat",1);
                            }
                            GameStateScript.curr_state = GameStateScript.state.defeat_ranked;
                        }
                    }
                        
                    
                }
                else
                {
                    Debug.Log(scorePlayer.id_player+" // "+photonView.ownerId);
                }
                verif ++;
            }
        }
        else
        {
            if(GameStateScript.curr_game == GameStateScript.game.duel)
            {
                GameStateScript.curr_state = GameStateScript.state.win_1vs1;
            }
            if(GameStateScript.curr_game == GameStateScript.game.ffa)
            {
                GameStateScript.curr_state = GameStateScript.state.win_ffa_1;
            }
            if(GameStateScript.curr_game == GameStateScript.game.ranked)
            {
                GameStateScript.curr_state = GameStateScript.state.win_ranked;
            }
        }

        Debug.Log("END SCORE - "+GameStateScript.curr_state);

        // Started by name, so the string must match the coroutine's method name.
        StartCoroutine("late_change_scene");
        
    }

    IEnumerator late_change_scene()
    {
        // WaitForSeconds uses scaled time, so with timeScale at 0.5 this takes about 8 real
        // seconds.
        yield return new WaitForSeconds(4.0f);
        Application.LoadLevel("menu");
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Swaps screen positions and pos values, not array slots. For each verif it scans every index.
    /// If index has more points but a larger pos than verif, the two swap and the scan restarts
    /// from 0. It ends after a full pass with no swap. Example: A (pos 0, score 1) and B (pos 1,
    /// score 2) swap, so B moves to pos 0. Ties never swap.
    /// </summary>
    void Sort_score()
    {
        int verif = 0;
        int index = 0;
        Vector3 savePos;
        // With zero or one player there is nothing to compare.
        if(nbr_player< 2) return;

        while(verif < nbr_player)
        {
            if(verif != index)
            {
                if(playersScore[index].GetScore() > playersScore[verif].GetScore() && playersScore[verif].pos < playersScore[index].pos)
                {
                    savePos = playersScore[index].transform.localPosition;
                    playersScore[index].transform.localPosition = playersScore[verif].transform.localPosition;
                    playersScore[verif].transform.localPosition = savePos;

                    int myPos = playersScore[verif].pos;
                    playersScore[verif].pos = playersScore[index].pos;
                    playersScore[index].pos = myPos;

                    verif = 0;
                    index = 0;
                }
            }
            index ++;
            if(index == nbr_player)
            {
                index = 0;
                verif ++;
            }
        }
    }
	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
        // checkP stays false while a check is waiting, so ping is sampled about every 0.2 s, and
        // not at all in bot games.
        if(checkP && !againstBot) StartCoroutine("Check_ping");
	}

    IEnumerator Check_ping()
    {
        checkP = false;
        yield return new WaitForSeconds(0.2f);
        checkP = true;
        int myPing = PhotonNetwork.GetPing();

        // Above 220 ms, and only if not already slowed, this client asks every client for half
        // speed. AllBuffered also delivers the call to players who join later.
        if(myPing > 220 && !isSlow)
        {
            masterSlow = true;
            photonView.RPC("GameSpeed" , PhotonTargets.AllBuffered , 0.5f);
        }

        // Only the client that asked for the slow-down restores full speed. A ping of exactly 220
        // triggers neither branch.
        if(myPing < 220 && masterSlow)
        {
            masterSlow = false;
            photonView.RPC("GameSpeed" , PhotonTargets.AllBuffered , 1f);
        }
    }

    [PunRPC]
    public void GameSpeed(float speed)
    {
        // Only exactly 0.5 shows the latency icon. Any other value hides it and is used as the
        // time scale as it stands.
        if(speed == 0.5f)
        {
            logo_latency.SetActive(true);
            isSlow = true;
            Time.timeScale = speed;
        }
        else
        {
            logo_latency.SetActive(false);
            isSlow = false;
            Time.timeScale = speed;
        }
    }

    [PunRPC]
    public void ResetSpeedGame()
    {
        // Clears both flags and restores normal time locally, whichever client asked for the
        // slow-down.
        masterSlow = false;
        isSlow = false;
        Time.timeScale = 1f;
    }

    void StopPlayers()
    {
        foreach(GameObject go in allPlayers)

        {
            // Only players with an enabled PlayerController are told to stop moving.
            if(go.GetComponent<PlayerController>() && go.GetComponent<PlayerController>().enabled)
            {
                go.GetComponent<PlayerController>().Stop_player_move();
            }
            
        }
    }

    void StopBot()
    {
        foreach(GameObject go in allPlayers)

        {
            // Bots are stopped by disabling their BotScript outright.
            if(go.GetComponent<BotScript>() && go.GetComponent<BotScript>().enabled)
            {
                go.GetComponent<BotScript>().enabled = false;
            }
        }
    }

}
