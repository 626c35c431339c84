using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Shows the equipped helmet and face item on a cube; -1 means none.
/// </summary>
public class StuffManagerScript : MonoBehaviour {

	public GameObject[] helmets;
	public GameObject[] faceStuff;

	public void Clear () {
		foreach (GameObject go in helmets)
			go.SetActive (false);
		foreach (GameObject go in faceStuff)
			go.SetActive (false);
	}

	public void Show_stuff (int helmet, int face) {
		if (helmet != -1)
			helmets[helmet].SetActive (true);
		if (face != -1)
			faceStuff[face].SetActive (true);
	}

	/// <summary>
	/// Shows what the inventory stored as equipped.
	/// </summary>
	public void Refresh_stuff () {
		Clear ();
		Show_stuff (ObscuredPrefs.GetInt ("id_helmet", -1), ObscuredPrefs.GetInt ("id_faceStuff", -1));
	}
}
