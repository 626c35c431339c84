/*
 * Shows and settles an arena run whenever the panel is enabled. A run starts by paying 150 gold,
 * or through Valid_arena with no charge. Progress counts myWinArena out of 10 and myDefeatArena
 * out of 3. When either limit is reached, Check_Arena grants the Define_rewards payout, resets
 * both counters, clears myArena and calls itself again, which then shows the participation view.
 * The bonus flag doubles gold in both the displayed table and the payout.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelArenaScript : MonoBehaviour
{

    public MenuSoundsScript menuSounds;
    public GameObject rewards_go;
    public GameObject participate_go;
    public GameObject play_button_go;
    public GameObject participate_button_go;
    public Text ui_victory;
    public Text ui_defeat;

    public ParticleSystem finish_arena;

    /// <summary>
    /// Six reward labels, written with fixed values by Check_Gold.
    /// </summary>
    public Text[] all_gold;

    public Text ui_gold;
    public Text ui_chest;
    public Text price_arena;

    public GoogleAnalyticsV3 googleAnalytics;
    public ShopScript shopScript;

    GameSettingsScript settings;
    void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
    }
    void OnEnable()
    {
        Check_Gold();
        Check_Arena();
    }

    void Check_Gold()
    {
        all_gold[0].text = "10";
        all_gold[1].text = "20";
        all_gold[2].text = "30";
        all_gold[3].text = "40";
        all_gold[4].text = "50";
        all_gold[5].text = "100";

        if (CheckBonusScript.bonus)
        {
            all_gold[0].text = "20";
            all_gold[1].text = "40";
            all_gold[2].text = "60";
            all_gold[3].text = "80";
            all_gold[4].text = "100";
            all_gold[5].text = "200";
        }
    }


    void Check_Arena()
    {
        // Written before settling. After a finish, the recursive call rewrites them as "0/10" and
        // "0/3".
        ui_victory.text = settings.myWinArena + "/10";
        ui_defeat.text = settings.myDefeatArena + "/3";

        if (settings.myArena)
        {
            // Example: 4 wins and 3 defeats settle the run at 40 gold and 1 chest, or 80 gold with
            // the bonus.
            if (settings.myWinArena>=10 || settings.myDefeatArena>=3)
            {
                Define_rewards();
                rewards_go.SetActive(true);
                finish_arena.Play();
                settings.myWinArena = 0;
                settings.myDefeatArena = 0;
                settings.myArena = false;
                // The recursion ends because myArena is now false, which takes the other branch.
                Check_Arena();
            }
            else
            {
                participate_button_go.SetActive(false);
                play_button_go.SetActive(true);
            }
          
        }
        else
        {
            Show_participate();
            participate_button_go.SetActive(true);
            play_button_go.SetActive(false);
        }
    }

    public void Pay_arena()
    {
        // Below 150 gold, nothing happens and nothing is shown.
        if (settings.myGold >= 150)
        {
            settings.myGold -= 150;
            settings.myArena = true;
            Hide_participate();
            AudioSource.PlayClipAtPoint(menuSounds.sounds[4], Vector3.zero, 0.5f);
            Check_Arena();
            googleAnalytics.LogEvent("Buy", "Arena", "Gold", 150);
        }
    }

    /// <summary>
    /// Same as Pay_arena, but gold is neither checked nor charged.
    /// </summary>
    public void Valid_arena()
    {
        settings.myArena = true;
        Hide_participate();
        AudioSource.PlayClipAtPoint(menuSounds.sounds[4], Vector3.zero, 0.5f);
        Check_Arena();
        googleAnalytics.LogEvent("Buy", "Arena", "Inapp", 0);
    }


    public void Hide_rewards()
    {
        rewards_go.SetActive(false);
    }

    public void Show_participate()
    {
        participate_go.SetActive(true);
    }

    public void Hide_participate()
    {
        participate_go.SetActive(false);
    }

    public void Pay_realMoney_arena()
    {
        shopScript.BuyArena();
    }


    public void Define_rewards()
    {
        int gold_win = 0;
        int chest_win = 0;

        // Zero or one win gives 10 gold and 1 chest. Nine wins give 250 gold and 2 chests; ten or
        // more give 300 and 3.
        if (settings.myWinArena <= 1)
        {
            gold_win = 10;
            chest_win = 1;
        }
        else if (settings.myWinArena == 2)
        {
            gold_win = 20;
            chest_win = 1;
        }
        else if (settings.myWinArena == 3)
        {
            gold_win = 30;
            chest_win = 1;
        }
        else if (settings.myWinArena == 4)
        {
            gold_win = 40;
            chest_win = 1;
        }
        else if (settings.myWinArena == 5)
        {
            gold_win = 50;
            chest_win = 1;
        }
        else if (settings.myWinArena == 6)
        {
            gold_win = 100;
            chest_win = 1;
        }
        else if (settings.myWinArena == 7)
        {
            gold_win = 150;
            chest_win = 1;
        }
        else if (settings.myWinArena == 8)
        {
            gold_win = 200;
            chest_win = 1;
        }
        else if (settings.myWinArena == 9)
        {
            gold_win = 250;
            chest_win = 2;
        }
        else if (settings.myWinArena >= 10)
        {
            gold_win = 300;
            chest_win = 3;
        }

        // Only gold is doubled, not chests. Example: 9 wins with the bonus give +500 gold and +2
        // chests.
        if (CheckBonusScript.bonus)
        {
            gold_win *= 2;
        }

        ui_gold.text = "+" + gold_win;
        ui_chest.text = "+" + chest_win;

        settings.myGold += gold_win;
        settings.myChest += chest_win;
    }
}
