// Stand-in for the ad network behind AdmobManagerScript (GoogleMobileAds.Api, not rebuilt): an
// interstitial is loaded at once and showing it is one log line.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show() { UnityEngine.Debug.Log("Ad: interstitial shown (" + adUnitId + ")"); }
    }
}
