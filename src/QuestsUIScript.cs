/*
 * Shows progress on three quests read from the shared GameSettingsScript (3 wins, 25 kills, 10
 * games) and pays gold for each finished one. Show_panel rebuilds the labels and collect buttons
 * before showing the panel. Each Collect method logs an analytics event, plays the sound and
 * animation, resets its counter to zero, hides its button, adds gold, and refreshes. The arrays
 * are indexed 0 = wins, 1 = kills, 2 = games.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestsUIScript : MonoBehaviour {

    public GameObject           all_go;
    public GameObject[]         button_collect;
    public Text[]               ui_quest;
    public Animator[]           gold_animation;
    public AudioClip            gold_sounds;
    public Text[]               value_gold;
    GoogleAnalyticsV3           googleAnalytics;
    /// <summary>
    /// Both references are looked up by object name in Awake, so "GameSettings" and "GAv3" must
    /// exist in the scene by then.
    /// </summary>
    GameSettingsScript          settings;
    // Use this for initialization
    void Awake ()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
    }

	void Start ()
    {
	
	}


    public void Hide_panel()
    {
        all_go.SetActive(false);
    }

    public void Show_panel()
    {
        Refresh();
        all_go.SetActive(true);
    }

    void Refresh()
    {
        ui_quest[0].text = settings.myWinGame+" / 3";
        ui_quest[1].text = settings.myPlayersKill+" / 25";
        ui_quest[2].text = settings.myPlayGame+" / 10";

        // The reward labels are rewritten to "20" only while the bonus flag is on. Otherwise they
        // keep the text they already have.
        if(CheckBonusScript.bonus) ChangeValueQuest("20");

        // Buttons are only switched on here; only the Collect methods switch them off. For
        // example, myWinGame = 4 shows "4 / 3" with the button active.
        if(settings.myWinGame >= 3)
        {
            button_collect[0].SetActive(true);
        }

        if(settings.myPlayersKill >= 25)
        {
            button_collect[1].SetActive(true);
        }

        if(settings.myPlayGame >= 10)
        {
            button_collect[2].SetActive(true);
        }
    }

    void ChangeValueQuest(string value)
    {
        foreach(Text gold in value_gold)
        {
            gold.text = value;
        }
    }


    public void Collect_3wins()
    {
        googleAnalytics.LogEvent("Quest", "Collect", "3 wins",  10L);
        AudioSource.PlayClipAtPoint(gold_sounds , Vector3.zero , 0.5f);
        // The counter is set to zero rather than reduced by 3, so extra progress is dropped: 5
        // wins become 0, not 2.
        settings.myWinGame = 0;
        gold_animation[0].CrossFade("collect_gold", 0.1f);
        button_collect[0].SetActive(false);
        // The reward is 10 gold, or 20 while the bonus is active, which matches the "20" that
        // Refresh writes into the labels.
        if(CheckBonusScript.bonus)
        {
            settings.myGold += 20;
        }
        else
        {
            settings.myGold += 10;
        }
        
        // Refreshing after the reset shows "0 / 3"; the button stays hidden until the target is
        // reached again.
        Refresh();
    }

    public void Collect_25kills()
    {
        googleAnalytics.LogEvent("Quest", "Collect", "25 kills",  10L);
        AudioSource.PlayClipAtPoint(gold_sounds , Vector3.zero , 0.5f);
        settings.myPlayersKill = 0;
        gold_animation[1].CrossFade("collect_gold", 0.1f);
        button_collect[1].SetActive(false);
        if(CheckBonusScript.bonus)
        {
            settings.myGold += 20;
        }
        else
        {
            settings.myGold += 10;
        }
        
        Refresh();
    }

    public void Collect_10games()
    {
        googleAnalytics.LogEvent("Quest", "Collect", "10 games",  10L);
        AudioSource.PlayClipAtPoint(gold_sounds , Vector3.zero , 0.5f);
        settings.myPlayGame = 0;
        gold_animation[2].CrossFade("collect_gold", 0.1f);
        button_collect[2].SetActive(false);
        if(CheckBonusScript.bonus)
        {
            settings.myGold += 20;
        }
        else
        {
            settings.myGold += 10;
        }
        
        Refresh();
    }
}
