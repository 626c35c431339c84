/*
 * Runs the lobby tutorial as a linear sequence of steps. Awake arms it only while "tutorial_fk" is
 * 1 and "tutorial_kub" is 0. Start_Tutorial sets the starting resources and leaves just button 0
 * usable. Each Next_step call advances one step: it points the arrow at the matching all_trans
 * entry, enables a single button and shows or hides the speech panel. Entering explain_mode stores
 * "tutorial_kub" as 1 so the tutorial is not armed again, and the final call re-enables every
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTutorialScript : MonoBehaviour {

    GameSettingsScript settings;
    /// <summary>
    /// Next_step walks these in declared order, one per call.
    /// </summary>
    public enum steps {button_shop, button_chests_100,buy_shop,back_shop,button_chests,open_chest,back_chest,button_inventory,touch_item,equip_item,back_inventory,quest,button_play,explain_mode};

    /// <summary>
    /// Set only in Awake. While false, Next_step does nothing; MenuScript also reads it.
    /// </summary>
    public bool activate = false;

    public GameObject panel_tutorial;
    public Text text_kub;
    public Animator bull;

    public Transform arrow;
    /// <summary>
    /// Arrow targets by index. Change_arrow is called with up to 14, so at least 15 entries are
    /// needed.
    /// </summary>
    public Transform[] all_trans;
    /// <summary>
    /// Enable_only is called with indices 0–13, so at least 14 entries. Disabling a Button
    /// component blocks clicks but leaves it visible.
    /// </summary>
    public Button[] all_button;
    public Transform tutorial_pos;
    public Button black_button_background;

    public steps curr_step = steps.button_shop;

    /// <summary>
    /// Optional. It is set only when a "GAv3" object exists, and Next_step checks it for null.
    /// </summary>
    GoogleAnalyticsV3 googleAnalytics;
    void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();

        if (GameObject.Find("GAv3"))
        {        
            googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
        }

        if (PlayerPrefs.GetInt("tutorial_fk", 0) == 1 && PlayerPrefs.GetInt("tutorial_kub", 0) == 0)
        {
            activate = true;

            // Skipped when "items" is already 0. Otherwise "items" is set to 0 and the listed
            // position and id prefs to -1 before any step runs.
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("items", 0) != 0)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("items", 0);

                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("weapon_pos", -1);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("helmet_pos", -1);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("torse_pos", -1);

                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("id_helmet", -1);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("id_faceStuff", -1);
            }
        }

    }

    public void Start()
    {
        
    }

    public void Start_Tutorial()
    {
        // Rereads the prefs, so once "tutorial_kub" is 1 this does nothing. Gold and chests are
        // overwritten, not added: a player with 400 gold ends with 150.
        if (PlayerPrefs.GetInt("tutorial_fk", 0) == 1 && PlayerPrefs.GetInt("tutorial_kub", 0) == 0)
        {
            settings.myGold = 150;
            settings.myChest = 0;

            arrow.gameObject.SetActive(true);

            Enable_only(0);
            Enable_panel();
            text_kub.text = LanguageScript.get_string(122);
        }
    }

    /// <summary>
    /// An index past all_button's length throws after every button has already been disabled.
    /// </summary>
    public void Enable_only(int a)
    {
        Disable_all_buttons();
        all_button[a].enabled = true;
    }

    public void Disable_all_buttons()
    {
        foreach(Button button in all_button)
        {
            button.enabled = false;
        }
    }

    /// <summary>
    /// The logged label is the step being left, because curr_step changes only inside the branch.
    /// Each branch handles exactly one step.
    /// </summary>
    public void Next_step()
    {
        if (activate)
        {
            if (googleAnalytics != null)
                googleAnalytics.LogEvent("Tutorial", "" + curr_step, "", 1);

            Debug.Log(curr_step);
            if (curr_step == steps.button_shop)
            {
                curr_step = steps.button_chests_100;
                Change_arrow(1);

                panel_tutorial.SetActive(false);

                Enable_only(1);
            }else if(curr_step == steps.button_chests_100)
            {
                curr_step = steps.buy_shop;
                Change_arrow(2);

                Enable_only(2);
            }else if(curr_step == steps.buy_shop)
            {
                curr_step = steps.back_shop;
                Change_arrow(3);

                Enable_only(3);
            }
            else if (curr_step == steps.back_shop)
            {
                curr_step = steps.button_chests;
                Change_arrow(4);

                Enable_panel();
                text_kub.text =LanguageScript.get_string(123);

                Enable_only(4);
            }
            else if (curr_step == steps.button_chests)
            {
                curr_step = steps.open_chest;
                Change_arrow(5);

                panel_tutorial.SetActive(false);

                Enable_only(5);
            }
            else if (curr_step == steps.open_chest)
            {
                curr_step = steps.back_chest;
                Change_arrow(6);

                panel_tutorial.SetActive(false);

                Enable_only(6);
            }
            else if (curr_step == steps.back_chest)
            {
                curr_step = steps.button_inventory;
                Change_arrow(7);

                Enable_panel();
                text_kub.text = LanguageScript.get_string(124);

                Enable_only(7);
            }
            else if (curr_step == steps.button_inventory)
            {
                curr_step = steps.touch_item;
                Change_arrow(8);

                panel_tutorial.SetActive(false);

                Enable_only(8);
                // The background button stays disabled only for the touch_item step and is
                // re-enabled on the next call.
                black_button_background.enabled = false;
            }
            else if (curr_step == steps.touch_item)
            {
                curr_step = steps.equip_item;
                Change_arrow(9);

                panel_tutorial.SetActive(false);

                Enable_only(9);
            }
            else if (curr_step == steps.equip_item)
            {
                black_button_background.enabled = true;
                curr_step = steps.back_inventory;
                Change_arrow(10);

                panel_tutorial.SetActive(false);

                Enable_only(10);
            }
            else if (curr_step == steps.back_inventory)
            {
                curr_step = steps.quest;
                Change_arrow(11);

                Enable_panel();
                text_kub.text = LanguageScript.get_string(125);

                Enable_only(11);
            }
            else if (curr_step == steps.quest)
            {
                curr_step = steps.button_play;
                Change_arrow(12);
                text_kub.text = LanguageScript.get_string(127);

                Enable_panel();

                Enable_only(12);
            }
            else if (curr_step == steps.button_play)
            {
                // The panel is moved and rescaled to tutorial_pos for the final explanation and is
                // not moved back here.
                panel_tutorial.transform.position = tutorial_pos.position;
                panel_tutorial.transform.localScale = tutorial_pos.localScale;
                curr_step = steps.explain_mode;
                Change_arrow(14);
                Enable_panel();

                text_kub.text = LanguageScript.get_string(126);

                Enable_only(13);

                // Saved on entering explain_mode, so the tutorial is not armed again even if the
                // last step is never tapped.
                PlayerPrefs.SetInt("tutorial_kub", 1);

            }
            else if (curr_step == steps.explain_mode)
            {
                // curr_step is not changed here, so further calls repeat this branch.
                foreach (Button button in all_button)
                {
                    button.enabled = true;
                }

                black_button_background.enabled = true;

                panel_tutorial.SetActive(false);
                arrow.gameObject.SetActive(false);
            }
        }
    }

    void Enable_panel()
    {
        panel_tutorial.SetActive(true);
        // Plays the "bulle_move" animator state with a 0.3 transition each time the panel is
        // shown.
        bull.CrossFade("bulle_move", 0.3f);
    }

    void Change_arrow(int pos)
    {
        arrow.position = all_trans[pos].position;
        arrow.rotation = all_trans[pos].rotation;
    }
}
