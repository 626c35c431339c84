using UnityEngine;

/// <summary>
/// Waiting room: connects, then finds or creates the room of the chosen mode and starts the match
/// when it is full, or against a bot after a short wait alone. A friends game is created under a
/// new 6-letter key, or joined with the key typed in the menu.
/// </summary>
public class WaitingRoomScript : Photon.MonoBehaviour {

	public static bool againstBot;

	public WaitingCanvasScript canvas;
	public float waitBeforeBot = 5f;
	bool launched;

	void Start () {
		againstBot = false;
		PhotonNetwork.ConnectUsingSettings (GameSettingsScript.game_version + "");
	}

	void OnConnectedToMaster () {
		if (GameStateScript.curr_game == GameStateScript.game.friends) {
			if (GameStateScript.game_key == string.Empty) {
				string key = string.Empty;
				for (int i = 0; i < 6; i++)
					key += (char) ('A' + Random.Range (0, 26));
				PhotonNetwork.CreateRoom (key, Options (), null);
				canvas.Show_friends_menu (key);
			} else {
				PhotonNetwork.JoinRoom (GameStateScript.game_key);
			}
		} else {
			PhotonNetwork.JoinRandomRoom (Options ().customRoomProperties, MaxPlayers ());
		}
	}

	byte MaxPlayers () {
		return (byte) (GameStateScript.curr_game == GameStateScript.game.ffa ? 4 : 2);
	}

	RoomOptions Options () {
		RoomOptions options = new RoomOptions ();
		options.maxPlayers = MaxPlayers ();
		options.customRoomProperties = new ExitGames.Client.Photon.Hashtable ();
		options.customRoomProperties["mode"] = GameStateScript.curr_game.ToString ();
		options.customRoomPropertiesForLobby = new string[] { "mode" };
		return options;
	}

	void OnPhotonRandomJoinFailed (object[] codeAndMsg) {
		PhotonNetwork.CreateRoom (null, Options (), null);
	}

	void OnPhotonJoinRoomFailed (object[] codeAndMsg) {
		PhotonNetwork.Disconnect ();
		Application.LoadLevel ("menu");
	}

	void OnJoinedRoom () {
		if (PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers) {
			Launch ();
		} else if (GameStateScript.curr_game != GameStateScript.game.friends) {
			Invoke ("PlayAgainstBot", waitBeforeBot);
		}
	}

	void OnPhotonPlayerConnected (PhotonPlayer player) {
		if (GameStateScript.curr_game == GameStateScript.game.friends) {
			if (PhotonNetwork.isMasterClient && PhotonNetwork.room.playerCount >= 2)
				canvas.ShowLaunchButton ();
		} else if (PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers) {
			Launch ();
		}
	}

	void PlayAgainstBot () {
		if (PhotonNetwork.room != null && PhotonNetwork.room.playerCount == 1) {
			againstBot = true;
			Launch ();
		}
	}

	/// <summary>
	/// Starts the match; also the handler of the friends game's launch button.
	/// </summary>
	public void Launch () {
		if (launched)
			return;
		launched = true;
		CancelInvoke ("PlayAgainstBot");
		if (PhotonNetwork.room != null)
			PhotonNetwork.room.open = false;
		PhotonNetwork.LoadLevel ("game");
	}
}
