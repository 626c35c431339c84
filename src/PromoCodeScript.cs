/*
 * Redeems a typed promo code. Once per device, tracked by an ObscuredPrefs flag, a code matching
 * the built-in list after upper-casing logs an analytics event and adds two chests. On every call,
 * the upper-cased code is also URL-escaped and sent to a server, and any integer that comes back
 * is added to the chests.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PromoCodeScript : MonoBehaviour {

    public Text field_promo;
    private GoogleAnalyticsV3 googleAnalytics;
    private GameSettingsScript settings;
    void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
    }

    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Waits for the request to finish. A reply that is not an integer parses to 0 and adds
    /// nothing, while a negative one lowers the chest count.
    /// </summary>
    IEnumerator GameName(WWW w)
    {
        yield return w;
        int nbr_chest;
        int.TryParse(w.text, out nbr_chest);

        settings.myChest += nbr_chest; 
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void Valid_code()
    {

        // Once this device flag is set, the built-in list is skipped for good.
        if(ObscuredPrefs.GetInt("device_PRMO",0) == 0)
        {

            bool enter_code = false;
            // The checks are independent; any match sets the flag, and the reward is given once.
            if (field_promo.text.ToUpper() == "ANTOFK")
            {
                googleAnalytics.LogEvent("Twitter", "@partner_alpha", "value", 1);
                enter_code = true;
            }
            if (field_promo.text.ToUpper() == "URVLFK")
            {
                googleAnalytics.LogEvent("Twitter", "@partner_bravo", "value", 1);

                enter_code = true;
            }
            if (field_promo.text.ToUpper() == "NLFFK")
            {

                enter_code = true;
                googleAnalytics.LogEvent("Twitter", "@partner_charlie", "value", 1);
            }
            if (field_promo.text.ToUpper() == "SKULLFK")
            {
                enter_code = true;

                googleAnalytics.LogEvent("Twitter", "@partner_delta", "value", 1);
            }
            if (field_promo.text.ToUpper() == "PQPFK")
            {
                enter_code = true;

                googleAnalytics.LogEvent("Twitter", "@partner_echo", "value", 1);
            }
            if (field_promo.text.ToUpper() == "FFFK")
            {
                enter_code = true;

                googleAnalytics.LogEvent("Twitter", "@partner_foxtrot", "value", 1);
            }
            if (field_promo.text.ToUpper() == "FKLS")
            {
                enter_code = true;

                googleAnalytics.LogEvent("Twitter", "@partner_golf", "value", 1);
            }
            if (field_promo.text.ToUpper() == "OTPFK")
            {
                enter_code = true;

                googleAnalytics.LogEvent("Twitter", "@partner_hotel", "value", 1);
            }
            if (enter_code)
            {   
            
                settings.myChest += 2;

                // Written only after a successful match, so wrong codes leave the local list open.
                ObscuredPrefs.SetInt("device_PRMO", 1);
            }
        }
      



        // This runs whether or not the local check matched or was skipped.
        WWW w = new WWW("http://studio.example/fightkub/promo_system.php?code=" + WWW.EscapeURL(field_promo.text.ToUpper()));
        StartCoroutine(GameName(w));
    }

    /// <summary>
    /// Opens the store page whose link GameSettingsScript holds.
    /// </summary>
    public void Update_the_game()
    {
        Application.OpenURL(GameSettingsScript.google_play_link);
    }
}
