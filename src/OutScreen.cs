/*
 * Kills any player that enters this trigger. The player's shield is turned off on all clients by
 * Photon RPC, then GoDie and ArrowScore run with its own ID.
 */
using UnityEngine;

public class OutScreen : MonoBehaviour {


	void Start () {	
	}
	
	void Update () {	
	}

	void OnTriggerEnter(Collider collider){
		if (collider.transform.GetComponent<PlayerController> ()) {
					
			PlayerController script = collider.transform.GetComponent<PlayerController> ();
			collider.transform.GetComponent<PhotonView> ().RPC("Set_shield",PhotonTargets.All,false);
			script.GoDie ();
			script.ArrowScore(script.GetID());
		}
	}
}
