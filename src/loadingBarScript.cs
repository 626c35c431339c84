using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Charge bar of a shot: shown while aiming, value from 0 to 1, and a mark once a shot can be fired.
/// </summary>
public class loadingBarScript : MonoBehaviour {

	public GameObject bar;
	public Slider slider;
	public GameObject fireReady;

	public float value {
		get { return slider.value; }
		set { slider.value = value; }
	}

	public void Show () {
		value = 0;
		fireReady.SetActive (false);
		bar.SetActive (true);
	}

	public void Hide () {
		fireReady.SetActive (false);
		bar.SetActive (false);
	}

	public void EnableFire () {
		fireReady.SetActive (true);
	}
}
