/*
 * Runs as two phases polled each frame: stars are picked up by their distance to the player, then
 * arrows hit targets by their distance to each target. The finished flag stops the polling so that
 * Finish is scheduled only once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// First tutorial, with the offline player: move and pick up every star, then shoot every target
/// (each hit scores through the player's ArrowScore), texts 117 to 121 in turn; then records
/// tutorial_fk and returns to the menu.
/// </summary>
public class TutorialScript : MonoBehaviour {

	public PlayerControllerOFFLINEScript player;
	public GameObject[] stars;
	public GameObject[] targets;
	public Text text;
	public float reach = 1.5f;
	bool finished;

	void Start () {
		text.text = LanguageScript.get_string (117);
		foreach (GameObject target in targets)
			target.SetActive (false);
		GameObject.Find ("score").GetComponent<ScoreScript> ().New_player (player.photonView.ownerId + "", PlayerPrefs.GetString ("pseudo", string.Empty));
	}

	void Update () {
		if (finished)
			return;
		// This is true only if some active star is still out of reach. Stars picked up in this
		// frame don't set it, so arrows are checked from the very frame the last star is taken.
		bool starsLeft = false;
		foreach (GameObject star in stars) {
			if (!star.activeSelf)
				continue;
			if (Vector3.Distance (star.transform.position, player.transform.position) < reach) {
				star.SetActive (false);
				if (AllDone (stars)) {
					text.text = LanguageScript.get_string (118);
					foreach (GameObject target in targets)
						target.SetActive (true);
				}
			} else {
				starsLeft = true;
			}
		}
		if (starsLeft)
			return;

		// A hit is judged by distance within reach, not by collision. The break lets one arrow
		// clear at most one target.
		foreach (Arrow arrow in FindObjectsOfType<Arrow> ()) {
			foreach (GameObject target in targets) {
				if (target.activeSelf && Vector3.Distance (arrow.transform.position, target.transform.position) < reach) {
					target.SetActive (false);
					Destroy (arrow.gameObject);
					player.ArrowScore ();
					text.text = LanguageScript.get_string (AllDone (targets) ? 120 : 119);
					break;
				}
			}
		}
		// If there are no stars at all, the targets are still hidden from Start, so AllDone
		// reports them done and the tutorial ends at once.
		if (AllDone (targets)) {
			finished = true;
			Invoke ("Finish", 3f);
		}
	}

	bool AllDone (GameObject[] objects) {
		foreach (GameObject go in objects) {
			if (go.activeSelf)
				return false;
		}
		return true;
	}

	void Finish () {
		text.text = LanguageScript.get_string (121);
		PlayerPrefs.SetInt ("tutorial_fk", 1);
		PlayerPrefs.Save ();
		Invoke ("Back_to_menu", 2f);
	}

	void Back_to_menu () {
		GameStateScript.curr_state = GameStateScript.state.none;
		Application.LoadLevel ("menu");
	}
}
