/*
 * Handles the rating prompt: each button logs a "Rate"/"Panel" analytics event and hides the
 * panel. Rate and No also set the "no_rate" pref to 1, and Rate then opens the store link.
 */
using UnityEngine;

public class PanelRateScript : MonoBehaviour 
{

	private GoogleAnalyticsV3	googleAnalytics;

	void Awake()
	{
		// Found by name, so an object called "GAv3" carrying GoogleAnalyticsV3 must exist when the
		// panel wakes.
		googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Later()
	{
		googleAnalytics.LogEvent("Rate","Panel","Later",1);
		gameObject.SetActive(false);
	}

	public void Rate()
	{

		// The prompt flags are read in the order 30, then 10, then a default of 5, so when both
		// flags are 1 the event is labelled Rate_30.
		if(PlayerPrefs.GetInt("Propos_rate30",0) == 1){
			googleAnalytics.LogEvent("Rate","Panel","Rate_30",1);
		}else if(PlayerPrefs.GetInt("Propos_rate10",0) == 1){
			googleAnalytics.LogEvent("Rate","Panel","Rate_10",1);
		}else{
			googleAnalytics.LogEvent("Rate","Panel","Rate_5",1);
		}

		PlayerPrefs.SetInt("no_rate",1);
		gameObject.SetActive(false);
		Application.OpenURL(GameSettingsScript.google_play_link);
	}

	public void No()
	{
		PlayerPrefs.SetInt("no_rate",1);
		googleAnalytics.LogEvent("Rate","Panel","No",1);
		gameObject.SetActive(false);
	}
}
