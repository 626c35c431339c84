/*
 * Drives the settings panel. Awake restores the saved sound state and finds the analytics and
 * GameSettings objects, then Start fills the games-played, play-time and projectile counters from
 * GameSettingsScript. Button handlers toggle sound and save the choice, open panels and external
 * pages, and send the entered code with player stats to a web service. A coroutine handles the
 * reply, which may grant chests. Awake must run before Start, because Start reads the settings
 * reference that Awake sets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelSettingsScript : MonoBehaviour {

	public Text gamePlayed;
	public Text gameTime;
	public Text projectiles;
	public Image sound_image;
	public Text username;
	public Text loadingUpdateIro;
	public GameObject panelLanvitor;
	public GameObject panelLanvitorReward;
	int sounds_value;
	GoogleAnalyticsV3 googleAnalytics;
	GameSettingsScript settings;

	void Awake () {
		// A missing key reads as 1, so sound starts unpaused; the value 0 is only ever written by
		// Mute_Unmute_sounds.
		sounds_value = PlayerPrefs.GetInt("sound_value", 1);
		if (sounds_value == 1) {
			AudioListener.pause = false;
			sound_image.sprite = Resources.Load<Sprite>("icon_sound");
		} else {
			sound_image.sprite = Resources.Load<Sprite>("icon_alerte");
			AudioListener.pause = true;
		}
		googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
		settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
	}

	void Start () {
		gamePlayed.text = settings.myAllGames + string.Empty;
		gameTime.text = FormatTime((int)settings.myGameTime) + string.Empty;
		projectiles.text = settings.CountArrow + string.Empty;
	}
	
	void Update () {
	
	}
	// LANVITOR
	public void ShowPanelLanvitor() {
		panelLanvitor.SetActive (true);
	}
	public void HidePanelLanvitor() {
		panelLanvitor.SetActive (false);
	}
	public void HidePanelIroReward() {
		panelLanvitorReward.SetActive (false);
	}
	public void CheckUsername() {
		
		// Only the typed code and the stored pseudo are URL-escaped; level, win and game counts
		// are numbers.
		string url = "http://partner.example/test/fight_kub_first_activtion.php?"
			+ "game_code="+WWW.EscapeURL(username.text)
			+ "&username_fk="+ WWW.EscapeURL(PlayerPrefs.GetString("pseudo",string.Empty))
				+ "&level="+ settings.myLevel
				+ "&n_victory="+ settings.getWin()
				+ "&n_games="+settings.myAllGames;
		Debug.Log ("line " +url+ "@");
		WWW w = new WWW(url);
		
		loadingUpdateIro.text = "loading...";
		// The WWW constructor has already started the request; the coroutine only waits for it and
		// reads the reply.
		StartCoroutine(WebServiceIroUsername(w));
	}
	
	IEnumerator WebServiceIroUsername(WWW w) {
		yield return w;
		
		float value = 0;
		// A reply that is not a number leaves value at 0 and falls to the error branch; 2 grants 5
		// chests and saves the code, while 1 saves it without a reward.
		float.TryParse(w.text, out value);
		if (value == 2) {
			// new user
			PlayerPrefs.SetString("userIro", username.text);
			settings.myNewChest += 5;
			loadingUpdateIro.text = "You receive 5 chests.";
			googleAnalytics.LogEvent("Iro","new user",string.Empty,1); 
		} else if (value == 1) {
			PlayerPrefs.SetString("userIro", username.text);
			googleAnalytics.LogEvent("Iro","user repeat",string.Empty,1); 
			loadingUpdateIro.text = "Welcome";
		} else {
			loadingUpdateIro.text = "Error.";
		}
		Debug.Log(value + " // " + username.text);
	}
	
	public void Mute_Unmute_sounds() {
		AudioListener.pause = !AudioListener.pause;
		if (AudioListener.pause) {
			sound_image.sprite = Resources.Load<Sprite>("icon_alerte");
			sounds_value = 0;
		} else {
			sound_image.sprite = Resources.Load<Sprite>("icon_sound");
			sounds_value = 1;
		}
		PlayerPrefs.SetInt("sound_value", sounds_value);
	}

	public void Rate() {
		googleAnalytics.LogEvent("Rate","Settings","Rate_s",1);
		Application.OpenURL(GameSettingsScript.google_play_link);
	}
	public void FacebookButton() {
		googleAnalytics.LogEvent("Facebook","Join us !","Rate_s",1);
		Application.OpenURL("https://www.facebook.com/ExampleGamePage");
	}
	/// <summary>
	/// Splits seconds into h, m and s, so 3725 gives 1, 2 and 5. Seconds show only when h is 0, and
	/// zero parts are skipped, so 0 returns an empty string.
	/// </summary>
	public string FormatTime(int value) {
		string time = string.Empty;
		int s = 0;
		int m = 0;
		int h = 0;
		h = value / 3600;
		m = ((value % 3600)/ 60);
		s = value%60;
		if (h > 0) time += h + LanguageScript.get_string(186) + " ";
		if (m > 0) time += m + LanguageScript.get_string(187) + " ";
		if (s > 0 && h <= 0) {
			time += s + LanguageScript.get_string(188);
		}
		return time;
	}
	
	void format_time() {
		
	}
}
