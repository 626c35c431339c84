/*
 * Holds game-wide static state (current result, game mode, win count and a key) and keeps one
 * instance alive across scene loads; Escape is detected but does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameStateScript : MonoBehaviour {

    public static string game_key = string.Empty;

    public static state curr_state;
    public static game curr_game;
    public static int curr_win;

	static bool exist;

	public enum state {
		none,
		win_1vs1,
		defeat_1vs1,
		win_ffa_1,
		defeat_ffa,
        win_ranked,
		defeat_ranked,
		tutorial
	}


	public enum game {
		duel,
		ffa,
		ranked,
		friends,
        tutorial
	}


    
	void Awake () {                
        
		// The static flag outlives scene loads, so any later copy of this object is destroyed at
		// once.
		if (!exist) {
			exist = true;
			DontDestroyOnLoad (gameObject);
		} else {
			DestroyImmediate (gameObject);
		}
	}

	void Start () {

	}
	void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }


	}
	

}
