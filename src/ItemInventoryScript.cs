/*
 * Shows one inventory row: InventoryScript instantiates it, links it back with DefineInventory and
 * fills it with Define. The equipped slot positions are read from prefs in Awake, when the row is
 * created, so equipped rows get a highlighted background. A click forwards the stored data to
 * InventoryScript.Open_stats, with the sell and equip buttons only for unequipped rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInventoryScript : MonoBehaviour 
{
	public Image weaponImageUI;
	public Text nameUI;
	public Image[] starsUI;
	public Image typeUI;
	public Image background;
	public Color[] colorBackground;
	public AudioClip sounds_button;
	public Color[] itemColor;

	MenuTutorialScript tutorialScript;
	int id;
	int level;
	int strength;
	int agility;
	int quickness;
	InventoryScript inventoryScript;
	int pos_item;
	string itemType;
	int equiped_torse;
	int equiped_weapon;
	int equiped_helmet;
	/// <summary>
	/// Static, so it is shared by all rows: only the first row click advances the tutorial.
	/// </summary>
	static bool only_once_tutorial = false;

	void Awake()
	{
		equiped_weapon = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("weapon_pos",-1);
		equiped_helmet = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("helmet_pos",-1);
		equiped_torse = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("torse_pos",-1);

		// The tutorial object is looked up only while "tutorial_kub" is 0 in plain PlayerPrefs;
		// otherwise tutorialScript stays null and clicks skip it.
		if(PlayerPrefs.GetInt("tutorial_kub",0) == 0)
		{
			tutorialScript = GameObject.Find("Tutorial").GetComponent<MenuTutorialScript>();
		}
	}

	void Start () 
	{
	}

	/// <summary>
	/// pos is the inventory slot index, and the stats are cached so OnClick can pass them on. The
	/// icon path is later recovered from the sprite's name.
	/// </summary>
	public void Define(int pos, string icon, string name, string type, int id, int lvl, int str, int agi, int quick)
	{
		pos_item = pos;

		Sprite local_spr = Resources.Load<Sprite>(icon);
		weaponImageUI.sprite = local_spr;
		nameUI.text = name;

		if(lvl == 1)
		{
			nameUI.color = itemColor[0];
		}

		if(lvl == 2)
		{
			nameUI.color = itemColor[1];
		}
		else if(lvl == 3)
		{
			nameUI.color = itemColor[2];
		}
		else if(lvl == 4)
		{
			nameUI.color = itemColor[3];
		}

		if(type == "weapon")
		{
			typeUI.sprite = Resources.Load<Sprite>("SwordStuff");
		}
		else if(type == "torse")
		{
			typeUI.sprite = Resources.Load<Sprite>("PlastronIcon");
		}
		else if(type == "helmet")
		{
			typeUI.sprite = Resources.Load<Sprite>("HelmetIcon");
		}

		itemType = type;

		if(pos == equiped_weapon || pos == equiped_helmet || pos == equiped_torse)
		{
			background.color = colorBackground[1];
		}

		Sprite full_star = Resources.Load<Sprite>("star_full");
		Sprite empty_star = Resources.Load<Sprite>("star_empty");
		
		if(lvl >= 1)
		{
			starsUI[0].sprite = full_star;
		}
		
		if(lvl >= 2)
		{
			starsUI[1].sprite = full_star;
		}
		else
		{
			starsUI[1].sprite = empty_star;
		}
		
		if(lvl >= 3)
		{
			starsUI[2].sprite = full_star;
		}
		else
		{
			starsUI[2].sprite = empty_star;
		}
		
		level = lvl;
		strength = str;
		agility = agi;
		quickness = quick;
	}

	public void DefineInventory(InventoryScript invent)
	{
		inventoryScript = invent;
	}

	public void OnClick()
	{
		AudioSource.PlayClipAtPoint(sounds_button, Vector3.zero, 0.2f);

		// Does nothing until DefineInventory has linked the inventory.
		if(inventoryScript)
		{
			if(tutorialScript && !only_once_tutorial)
			{
				only_once_tutorial = true;
				tutorialScript.Next_step();
			}

			if(pos_item == equiped_weapon || pos_item == equiped_helmet || pos_item == equiped_torse)
			{
				inventoryScript.Open_stats(pos_item,weaponImageUI.sprite.name,nameUI.text,level,strength,agility,quickness,itemType,false);
			}
			else
			{
				inventoryScript.Open_stats(pos_item,weaponImageUI.sprite.name,nameUI.text,level,strength,agility,quickness,itemType,true);
			}
		}
	}

	void Update () 
	{
	}
}
