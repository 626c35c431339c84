using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Shows one weapon of weapons (matched by object name) and names the projectile it fires, from the
/// weapon the inventory stored. Double_size and Normal_size are sent by the big weapon buff.
/// </summary>
public class WeaponManagerScript : Photon.MonoBehaviour {

	public GameObject[] weapons;
	public Transform weaponRoot;
	public string weaponName;
	public string projectilesName;
	public bool HugeSize;

	void Awake () {
		weaponName = ObscuredPrefs.GetString ("device_wea", "bow");
		projectilesName = ObscuredPrefs.GetString ("device_arr", "arrow");
	}

	public void ShowWeapon (string name) {
		HideWeapon ();
		foreach (GameObject go in weapons) {
			if (go.name == name)
				go.SetActive (true);
		}
	}

	public void HideWeapon () {
		foreach (GameObject go in weapons)
			go.SetActive (false);
	}

	[PunRPC]
	public void Double_size () {
		HugeSize = true;
		weaponRoot.localScale = new Vector3 (2, 2, 2);
	}

	[PunRPC]
	public void Normal_size () {
		HugeSize = false;
		weaponRoot.localScale = Vector3.one;
	}
}
