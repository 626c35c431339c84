/*
 * Shows a player's name above it. The owning client sends a buffered RPC to all, so late joiners
 * get it too. The name is the saved "pseudo" pref, or the bot name for bots, and an empty name
 * shows as "Random".
 */
using UnityEngine;
using UnityEngine.UI;


public class PseudoScript : Photon.MonoBehaviour {

	public Text pseudo;
	public PlayerController playerController;
	// Use this for initialization
	
	void Awake () {
		pseudo = GetComponent<Text> ();

		
	}
	void Start () {
		
		if (photonView.isMine && !playerController.bot) {
			photonView.RPC ("SetName", PhotonTargets.AllBuffered, PlayerPrefs.GetString ("pseudo", string.Empty));
		} else if(photonView.isMine && playerController.bot) {
			photonView.RPC ("SetName", PhotonTargets.AllBuffered, BotGeneratorScript.cubeName);

		}
	}

	[PunRPC]
	void SetName(string name)
	{
		if (name == string.Empty) {
			name = "Random";
		}
		pseudo.text = name;
	}

	// Update is called once per frame
	void Update () {
	
	}

}
