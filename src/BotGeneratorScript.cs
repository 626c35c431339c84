using UnityEngine;

/// <summary>
/// Game scene: spawns the local player and enters it on the scoreboard; in a bot game also picks a
/// bot name and weapon and spawns the bot the same way, with ID "9".
/// </summary>
public class BotGeneratorScript : MonoBehaviour {

	public static string cubeName;
	public static string weapon;

	public Transform[] spawns;
	public string[] botNames;
	public string[] botWeapons;
	public string playerPrefab = "player";
	ScoreScript scoreScript;

	void Start () {
		scoreScript = GameObject.Find ("score").GetComponent<ScoreScript> ();

		GameObject player = PhotonNetwork.Instantiate (playerPrefab, spawns[0].position, Quaternion.Euler (0, 90, 0), 0);
		player.GetComponent<PhotonView> ().RPC ("changeColor", PhotonTargets.AllBuffered);
		scoreScript.photonView.RPC ("New_player", PhotonTargets.AllBuffered, PhotonNetwork.player.ID + "", PlayerPrefs.GetString ("pseudo", string.Empty));

		if (WaitingRoomScript.againstBot) {
			scoreScript.againstBot = true;
			cubeName = botNames[Random.Range (0, botNames.Length)];
			weapon = botWeapons[Random.Range (0, botWeapons.Length)];
			GameObject bot = PhotonNetwork.Instantiate (playerPrefab, spawns[1].position, Quaternion.Euler (0, 90, 0), 0);
			bot.GetComponent<PlayerController> ().bot = true;
			bot.GetComponent<PhotonView> ().RPC ("changeColor", PhotonTargets.AllBuffered);
			scoreScript.photonView.RPC ("New_player", PhotonTargets.AllBuffered, "9", cubeName);
		}
	}
}
