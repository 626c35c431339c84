/*
 * Keeps a Text label showing the sum of myChest and myNewChest from the GameSettings object,
 * refreshing it when enabled and on each OnValueChange event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValueScript : MonoBehaviour
{
    Text chest_text;
    GameSettingsScript settings;

    void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        chest_text = GetComponent<Text>();
    }

    void Start()
    {
        chest_text.text = (settings.myChest + settings.myNewChest) + "";
    }

    void OnEnable()
    {
        GameSettingsScript.OnValueChange += ChangeText;

        ChangeText();
    }

    void OnDisable()
    {
        // Unsubscribing on disable stops the static event from calling this label while it is
        // inactive or destroyed.
        GameSettingsScript.OnValueChange -= ChangeText;
    }

    public void ChangeText()
    {
        chest_text.text = (settings.myChest + settings.myNewChest) + "";
    }

    void Update()
    {
    }
}
