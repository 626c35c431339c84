/*
 * Shows the player's gold in this object's UI Text, reading it at start and whenever the static
 * settings event reports a change.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldScript : MonoBehaviour {
	
	private Text gold_text;
	private GameSettingsScript settings;
	
	private void Awake(){
		settings=GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
		gold_text=GetComponent<Text>();
	}
	void Start () {
		gold_text.text=settings.myGold+"";
	}
	
	void OnEnable(){
		GameSettingsScript.OnValueChange+=Gold;
	}
	
	/// <summary>
	/// Unsubscribing keeps the static event from calling a disabled or destroyed instance.
	/// </summary>
	void OnDisable(){
		GameSettingsScript.OnValueChange-=Gold;
	}

	public void Gold(){
		gold_text.text=settings.myGold+"";
	}

	void Update () {
		
	}
}
