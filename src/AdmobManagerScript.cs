using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Shows an interstitial ad after a match, unless the player has made a purchase.
/// </summary>
public class AdmobManagerScript : MonoBehaviour {

	public string interstitialId = "ca-app-pub-interstitial";
	InterstitialAd interstitial;

	void Awake () {
		interstitial = new InterstitialAd (interstitialId);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void ShowAds () {
		// purchase_done is set by every validated purchase, the remove-ads product among them.
		if (PlayerPrefs.GetInt ("purchase_done", 0) == 1)
			return;
		if (interstitial.IsLoaded ())
			interstitial.Show ();
	}
}
