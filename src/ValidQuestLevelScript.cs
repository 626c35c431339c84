/*
 * Shows and hides a reward popup. Show picks a title, banner text and icon for one reward kind,
 * fills in the gold amount where there is one, then activates the root object all. Close clears
 * the gold text and deactivates the icons and the root. Show only ever turns icons on, so Close
 * must run between two Show calls or the earlier icon stays visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValidQuestLevelScript : MonoBehaviour
{
    public Text title;
    public Text banners_text;
    public Text gold_text;
    public GameObject go_gold;
    public GameObject go_chest;
    public GameObject all;

    /// <summary>
    /// Reward kinds that Show branches on; only chest_level shows the chest icon, and it sets no
    /// gold amount.
    /// </summary>
    public enum type
    {
        level_up,
        quest_3wins,
        quest_10games,
        quest_25frags,
        chest_level
    }

    void Start()
    {
    
    }

    void Update()
    {
    
    }

    public void Show(type type, int gold)
    {
        if (type == type.level_up)
        {
            title.text = LanguageScript.get_string(87);
            gold_text.text = "" + gold;
            banners_text.text = LanguageScript.get_string(88);
            go_gold.SetActive(true);
        }

        // Quest titles are fixed English text, while the banner reuses the localized string that
        // level_up shows.
        if (type == type.quest_3wins || type == type.quest_10games || type == type.quest_25frags)
        {
            if (type == type.quest_3wins)
                title.text = "WIN 3 GAMES";
            else if (type == type.quest_10games)
                title.text = "PLAY 10 GAMES";
            else if (type == type.quest_25frags)
                title.text = "KILL 25 PLAYERS";

            gold_text.text = "" + gold;
            banners_text.text = LanguageScript.get_string(88);
            go_gold.SetActive(true);
        }

        if (type == type.chest_level)
        {
            title.text = LanguageScript.get_string(87);
            banners_text.text = LanguageScript.get_string(89);
            go_chest.SetActive(true);
        }

        all.SetActive(true);
    }

    public void Close()
    {
        gold_text.text = "";
        go_gold.SetActive(false);
        go_chest.SetActive(false);
        all.SetActive(false);
    }
}
