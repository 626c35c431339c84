/*
 * Fills the lobby each time it is enabled. It shows the player's level, the number of quests whose
 * targets are reached and three ability totals built from the equipped items, then refreshes shop
 * prices. While enabled it listens to GameSettingsScript.OnValueChange so the quest counter
 * follows changes. All text comes from LanguageScript.get_string, so that table must already be
 * built.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LobbyScript : MonoBehaviour {
	
	private GameSettingsScript settings;
	public Text level;
	
	// quests panel
	public Text ui_valid_quest;
	public GameObject go_ui_quest;
	
	// abilities panel
	public Text ui_accuracy;
	public Text ui_fire_rate;
	public Text ui_mobility;
	
	public Text ui_BIG_accuracy;
	public Text ui_BIG_fire_rate;
	public Text ui_BIG_mobility;
	
	public GameObject panel_abilities_go;
    public ShopScript shopScript;
	
	private int equiped_torse;
	private int equiped_weapon;
	private int equiped_helmet;
	
	private int accuracy;
	private int fire_rate;
	private int mobility;
	
	void Awake () {
		// Awake runs before OnEnable, so settings is available when OnEnable first reads it.
		settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
	}
	
	void OnEnable(){
		level.text = LanguageScript.get_string(82)+" "+settings.myLevel;
		// Subscribed here and removed in OnDisable, so the handler only runs while the lobby is
		// active. ChangeText is called right away so the counter is correct before any change
		// event.
		GameSettingsScript.OnValueChange += ChangeText;
		ChangeText();
		Define_abilities();
        shopScript.Refresh_price();
	}
	void OnDisable(){
		GameSettingsScript.OnValueChange -= ChangeText;
	}
	
	void Start () {
 	}

	public void OpenDailyPanda(){
		// Opens an external store page through Application.OpenURL; lobby state is not changed.
		Application.OpenURL("market://details?id=com.examplestudio.dailygame&referrer=utm_source%3DFightKub%26utm_campaign%3DFightKub");
	}
	
	private void Define_abilities(){
		// Returns -1 when no item is saved for a slot. The stat keys below then become "str_-1"
		// and similar, which read as 0 unless such a key was stored.
		equiped_weapon = ObscuredPrefs.GetInt("weapon_pos", -1);
		equiped_helmet = ObscuredPrefs.GetInt("helmet_pos", -1);
		equiped_torse = ObscuredPrefs.GetInt("torse_pos", -1);
		
		// Base value plus the three equipped items' bonuses. For example, 25 + weapon 5 + helmet 0
		// + torso 3 gives 33, which shows as "33" and "Increase the speed projectile by 33%".
		accuracy = 25 + ObscuredPrefs.GetInt("str_"+equiped_weapon, 0) + ObscuredPrefs.GetInt("str_"+equiped_helmet, 0) + ObscuredPrefs.GetInt("str_"+equiped_torse, 0);
		fire_rate = 50 + ObscuredPrefs.GetInt("agi_"+equiped_weapon, 0) + ObscuredPrefs.GetInt("agi_"+equiped_helmet, 0) + ObscuredPrefs.GetInt("agi_"+equiped_torse, 0);
		mobility = 0 + ObscuredPrefs.GetInt("quick_"+equiped_weapon, 0) + ObscuredPrefs.GetInt("quick_"+equiped_helmet, 0) + ObscuredPrefs.GetInt("quick_"+equiped_torse, 0);
		
		ui_accuracy.text = accuracy+"";
		ui_fire_rate.text = fire_rate+"";
		ui_mobility.text = mobility+"";
		
		ui_BIG_accuracy.text = LanguageScript.get_string(15)+" "+accuracy+"%";
		ui_BIG_fire_rate.text = LanguageScript.get_string(16)+" "+fire_rate+"%";
		ui_BIG_mobility.text = LanguageScript.get_string(17)+" "+mobility+"%";
		
	}
	public void ChangeText(){

		// Counts quests whose targets are met. For example, 4 wins, 10 kills and 12 games give 2,
		// so the counter shows "2". With 0 the counter object is hidden.
		int count = 0;
		if(settings.myWinGame >= 3){
			count ++;
		}
		if(settings.myPlayersKill >= 25){
			count ++;
		}
		if(settings.myPlayGame >= 10){
			count ++;
		}
		if(count == 0){
			go_ui_quest.SetActive(false);
		}else{
			go_ui_quest.SetActive(true);
			ui_valid_quest.text = count+"";
		}
	}
	public void Show_abilities(){
		panel_abilities_go.SetActive(true);
	}
	public void Hide_abilities(){
		panel_abilities_go.SetActive(false);
	}

}
