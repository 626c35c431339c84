/*
 * Offers a Leave action that loads the scene named menu.
 */
using UnityEngine;

public class PingIssueScript : MonoBehaviour {

	void Start () {
	
	}
	

	void Update () {
	
	}

	public void Leave() {
		Application.LoadLevel("menu");
	}
}
