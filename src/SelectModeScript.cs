using UnityEngine;
using UnityEngine.UI;

public class SelectModeScript : MonoBehaviour {

    public  GameObject              arenaLock;
    public  GameObject              arenaAvailable;
    public  Text                    arenaText;
    GameSettingsScript              settings;

	void Awake ()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        // The level shown here has to match the check in OnEnable.
        arenaText.text = LanguageScript.get_string(82)+" "+20;
    }

    void OnEnable()
    {
        // One of the two objects is switched on here and the other off.
        if(settings.myLevel >= 20)
        {
            arenaAvailable.SetActive(true);
            arenaLock.SetActive(false);
        }
        else
        {
            arenaLock.SetActive(true);
            arenaAvailable.SetActive(false);
        }
    }

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
