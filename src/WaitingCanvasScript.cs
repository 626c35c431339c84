/*
 * Drives a waiting-room panel. Show_friends_menu opens the friends menu, hides the leave button
 * and shows the given key after a localized label, and the other methods toggle the friends menu
 * and launch button. Leave saves player prefs, disconnects from Photon and loads the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitingCanvasScript : MonoBehaviour
{
    public Text key_ui;
    public GameObject friendsMenu;
    public GameObject launchButton;
    public GameObject leaveButton;

    void Start()
    {
    
    }

    void Update()
    {
    }

    public void Show_friends_menu(string key)
    {
        friendsMenu.SetActive(true);
        leaveButton.SetActive(false);
        key_ui.text = LanguageScript.get_string(104) + ": " + key;
    }

    public void HideButton()
    {
        friendsMenu.SetActive(false);
    }

    public void ShowLaunchButton()
    {
        launchButton.SetActive(true);
    }

    public void HideLaunchButton()
    {
        launchButton.SetActive(false);
    }

    public void Leave()
    {
        PlayerPrefs.Save();

        PhotonNetwork.Disconnect();
        Application.LoadLevel("menu");
    }
}
