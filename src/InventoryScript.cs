/*
 * Runs the inventory screen: it rebuilds a scrolling list with one row per unsold inventory slot,
 * shows the equipped helmet, torso and weapon with their star levels, and opens a detail panel
 * where the selected item can be sold or equipped. All item data lives in ObscuredPrefs under keys
 * suffixed by the slot index ("type_3", "level_3", …). Equipped items are stored both as slot
 * positions ("weapon_pos", "helmet_pos", "torse_pos") and as catalog ids or names, which index the
 * ItemsManagerScript arrays. Each change (sell, equip) writes prefs first and then rebuilds
 * everything in the same order as OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class InventoryScript : MonoBehaviour 
{
	public GameObject itemInventoryPrefab;
	public Transform childItems;
	public GameObject OpenStatsGO;
	public RectTransform content;
	public Image weaponImageUI;
	public Text nameUI;
	public Image[] starsUI;
	public Text stats;
	public Text price_gold;
	public GameObject button_sell;
	public GameObject button_equip;
	public StuffManagerScript stuffManager;
	public WeaponManagerScript weaponManager;
	public Image typeUI;
	public Image icon_helmetUI;
	public Image icon_torseUI;
	public Image icon_weaponUI;
	public ParticleSystem particles_gold;
	public GameObject goldUI;
	public Text textSellItem;
	public Image[] all_stars_equiped;
	public Text starLevelUI;
	public Color[] itemColor;

	
	/// <summary>
	/// One entry per inventory slot index, so entries for sold slots stay null.
	/// </summary>
	GameObject[] items_go_ui;
	ItemsManagerScript itemsManager;
	int nbr_items;
	/// <summary>
	/// Slot index of the item last shown by Open_stats; Sell and Equip act on this slot.
	/// </summary>
	int pos_item;
	GameSettingsScript settings;
	/// <summary>
	/// Inventory slot positions of the equipped items, or -1 when nothing is equipped; set by
	/// Define_star_level.
	/// </summary>
	int equiped_torse;
	int equiped_weapon;
	int equiped_helmet;

	void Awake()
	{
		settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
		itemsManager = GameObject.Find("Items_Manager").GetComponent<ItemsManagerScript>();
	}

	void Start () 
	{
	}
	
	/// <summary>
	/// The order matters: Check_Current_stuff fills the equiped_* fields that Refresh_stars_stuff
	/// reads, and the old rows are destroyed before new ones are made.
	/// </summary>
	void OnEnable () 
	{
		Check_Current_stuff();
		Erase_old_inventory();
		Generate_inventory();
		Refresh_stars_stuff();
	}

	/// <summary>
	/// Sets the three equipped-slot icons. Helmet and torso use catalog ids that index
	/// ItemsManagerScript's icon arrays, while the weapon uses its stored internal name, which
	/// defaults to "bow"; an unknown weapon name leaves the icon as it was.
	/// </summary>
	void Check_Current_stuff()
	{
		int local_id_helmet = ObscuredPrefs.GetInt("id_helmet",-1);
		int local_id_torse = ObscuredPrefs.GetInt("id_faceStuff",-1);

		string device_weap = ObscuredPrefs.GetString("device_wea","bow");

		if(local_id_helmet != -1)
		{
			string iconPath = itemsManager.icons_helmet[local_id_helmet];
			icon_helmetUI.sprite = Resources.Load<Sprite>(iconPath);
		}

		if(local_id_torse != -1)
		{
			string iconPath = itemsManager.icons_face[local_id_torse];
			icon_torseUI.sprite = Resources.Load<Sprite>(iconPath);
		}

		if(device_weap == "bow")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_bow");
		}
		else if(device_weap == "slingshot")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_slingshot");
		}
		else if(device_weap == "Axe_001")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_axe");
		}
		else if(device_weap == "Shuriken")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_shuriken");
		}
		else if(device_weap == "Military_knife")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_militaryknife");
		}
		else if(device_weap == "Water_balloon")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_waterballoon");
		}
		else if(device_weap == "Crossbow")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_crossbow");
		}
		else if(device_weap == "Ventouse")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_ventouse");
		}
		else if(device_weap == "Can")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_can");
		}
		else if(device_weap == "Lance_romaine")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_lanceromaine");
		}
		else if(device_weap == "Kunai")
		{
			icon_weaponUI.sprite = Resources.Load<Sprite>("icon_kunai");
		}

		//UPDATE STARS
		Define_star_level();
	}

	/// <summary>
	/// The star total is the sum of the three equipped levels, e.g. levels 2, 3 and 1 give "6". An
	/// empty slot reads the key "level_-1", which gives 0 unless a value was stored under it.
	/// </summary>
	void Define_star_level()
	{
		equiped_weapon = ObscuredPrefs.GetInt("weapon_pos",-1);
		equiped_helmet = ObscuredPrefs.GetInt("helmet_pos",-1);
		equiped_torse = ObscuredPrefs.GetInt("torse_pos",-1);

		int weapon_lvl = ObscuredPrefs.GetInt("level_"+equiped_weapon,0);
		int helmet_lvl = ObscuredPrefs.GetInt("level_"+equiped_helmet,0);
		int torse_lvl = ObscuredPrefs.GetInt("level_"+equiped_torse,0);

		starLevelUI.text = string.Empty + (weapon_lvl + helmet_lvl + torse_lvl);

	}

	/// <summary>
	/// The array is sized from the stored item count, or from the previous count when the key is
	/// missing, so it can be indexed by every slot index.
	/// </summary>
	void Erase_old_inventory()
	{
		int local_items = ObscuredPrefs.GetInt("items",nbr_items);

		if(items_go_ui != null)
		{
			foreach(GameObject go in items_go_ui)
			{
				Destroy(go);
			}
		}
		items_go_ui = new GameObject[local_items];
	}

	/// <summary>
	/// Sold items keep their slot, and their type is just set to "sold", so the other slots'
	/// indexes and keys never shift. The first pass counts the visible rows and the second places
	/// them 70 units apart. Example: 5 slots with slot 1 sold gives 4 rows, a content height of
	/// 280, a content y of -140-120 = -260 and start = 105. Slots 0, 2, 3 and 4 then sit at 105,
	/// 35, -35 and -105, because each row's offset subtracts the sold slots that come before it.
	/// </summary>
	void Generate_inventory()
	{
		nbr_items = ObscuredPrefs.GetInt("items");
		float start = 0;
		int nbr_elements_remove = 0;

		// If there are some items, we count how many of them were sold
		if(nbr_items > 0)
		{
			for(int i=0; i < nbr_items; i++)
			{
				if(ObscuredPrefs.GetString("type_"+i," ") == "sold")
				{
					nbr_elements_remove += 1;
				}
			}
		}

		content.sizeDelta = new Vector2(300,(nbr_items-nbr_elements_remove)*70);
		content.localPosition = new Vector3(0,((-1)*((nbr_items-nbr_elements_remove)*70)/2) - 120,0);
		start = ((nbr_items-nbr_elements_remove)*70)/2 -35;
		nbr_elements_remove = 0;
			
		if(nbr_items > 0)
		{
			for(int i=0; i < nbr_items; i++)
			{
				if(ObscuredPrefs.GetString("type_"+i," ") == "sold")
				{
					nbr_elements_remove++;
				}
				else
				{
					// Each new row reads the equipped positions in its own Awake, so the prefs
					// must already be up to date when this runs.
					GameObject go = Instantiate(itemInventoryPrefab);
					ItemInventoryScript item = go.GetComponent<ItemInventoryScript>();
					items_go_ui[i] = go;
					
					go.transform.parent = childItems;
					go.transform.localPosition = new Vector3(0,start - ((i-nbr_elements_remove)*70),0);
					go.transform.localScale = new Vector3(1,1,1);
					item.DefineInventory(this);
					
					string local_type = ObscuredPrefs.GetString("type_"+i," ");
					int local_id = ObscuredPrefs.GetInt("id_"+i,0);
					int local_level = ObscuredPrefs.GetInt("level_"+i,0);
					int local_str = ObscuredPrefs.GetInt("str_"+i,0);
					int local_agi = ObscuredPrefs.GetInt("agi_"+i,0);
					int local_quick = ObscuredPrefs.GetInt("quick_"+i,0);
					string local_name = string.Empty;
					string local_icon = string.Empty;

					// The stored type picks the catalog arrays, and the stored id indexes them. A
					// row with any other type gets empty name and icon strings.
					if(local_type == "weapon")
					{
						local_name = itemsManager.names_real_weapon[local_id];
						local_icon = itemsManager.icons_weapon[local_id];
					}
					else if(local_type == "helmet")
					{
						local_name = itemsManager.names_helmet[local_id];
						local_icon = itemsManager.icons_helmet[local_id];
					}
					else if(local_type == "torse")
					{
						local_name = itemsManager.names_face[local_id];
						local_icon = itemsManager.icons_face[local_id];
					}
					item.Define(i,local_icon,local_name,local_type,local_id,local_level,local_str,local_agi,local_quick);
				}

				
			}
		}
	}

	/// <summary>
	/// Fills the detail panel for the slot id and remembers it in pos_item. The sell and equip
	/// buttons appear only when buttonEquip is true.
	/// </summary>
	public void Open_stats(int id, string icon, string name, int level, int str, int agi, int quick, string type, bool buttonEquip)
	{
		int price = 0;
		pos_item = id;
		
		if(buttonEquip)
		{
			button_sell.SetActive(true);
			button_equip.SetActive(true);
		}
		else
		{
			button_sell.SetActive(false);
			button_equip.SetActive(false);	
		}
		
		Sprite local_spr = Resources.Load<Sprite>(icon);
		weaponImageUI.sprite = local_spr;
		nameUI.text = name;

		// Levels 1 to 4 pick itemColor entries 0 to 3, so itemColor needs at least four entries.
		if(level == 1)
		{
			nameUI.color = itemColor[0];
		}
		
		if(level == 2)
		{
			nameUI.color = itemColor[1];
		}
		else if(level == 3)
		{
			nameUI.color = itemColor[2];
		}
		else if(level == 4)
		{
			nameUI.color = itemColor[3];
		}

		if(type == "weapon")
		{
			typeUI.sprite = Resources.Load<Sprite>("SwordStuff");
		}
		else if(type == "helmet")
		{
			typeUI.sprite = Resources.Load<Sprite>("HelmetIcon");
		}
		else if(type == "torse")
		{
			typeUI.sprite = Resources.Load<Sprite>("PlastronIcon");
		}

		Sprite full_star = Resources.Load<Sprite>("star_full");
		Sprite empty_star = Resources.Load<Sprite>("star_empty");
		
		// Three stars: the second and third are full from level 2 and level 3 up.
		if(level >= 1)
		{
			starsUI[0].sprite = full_star;
		}
		
		if(level >= 2)
		{
			starsUI[1].sprite = full_star;
		}
		else
		{
			starsUI[1].sprite = empty_star;
		}
		
		if(level >= 3)
		{
			starsUI[2].sprite = full_star;
		}
		else
		{
			starsUI[2].sprite = empty_star;
		}
		
		// The shown price is 10, 20 or 30 gold for levels 1 to 3, doubled while the bonus is on;
		// any other level shows 0.
		if(level == 1)
		{
			price = 10;
		}
		else if(level == 2)
		{
			price = 20;
		}
		else if(level == 3)
		{
			price = 30;
		}

		if(CheckBonusScript.bonus)
		{
			price = price * 2;
		}
		
		price_gold.text = string.Empty + price;
		
		stats.text = string.Empty;

		// Only positive stats are listed, one per line, and a newline is added only after an
		// earlier line, so the text never starts with a blank line.
		if(str > 0)
		{
			stats.text = "+"+str+" "+LanguageScript.get_string(190);
		}
		if(agi > 0)
		{
			if(stats.text != string.Empty)
			{
				stats.text = stats.text + "\n";
			}
			stats.text = stats.text + "+"+agi+" "+LanguageScript.get_string(191);
		}
		if(quick > 0)
		{
			if(stats.text != string.Empty)
			{
				stats.text = stats.text + "\n";
			}
			stats.text = stats.text + "+"+quick+" "+LanguageScript.get_string(192);
		}
		
		OpenStatsGO.SetActive(true);
	}
	
	public void Close_stats()
	{
		OpenStatsGO.SetActive(false);
	}
	
	/// <summary>
	/// The slot is marked "sold" instead of being removed, which keeps every other slot's keys
	/// valid. The payout is level × 10 gold, doubled with the bonus, e.g. level 3 with the bonus
	/// gives 60. The list is then rebuilt without that slot, and the gold popup hides after one
	/// second.
	/// </summary>
	public void Sell()
	{
		ObscuredPrefs.SetString("type_"+pos_item,"sold");
		int lvl = ObscuredPrefs.GetInt("level_"+pos_item,0);
		int price = lvl * 10;

		if(CheckBonusScript.bonus)
		{
			price = price * 2;
		}
		
		settings.myGold = settings.myGold + price;
		Check_Current_stuff();
		Erase_old_inventory();
		Generate_inventory();
		Close_stats();
		particles_gold.Play();
		goldUI.SetActive(true);
		textSellItem.text = "+"+price;
		Invoke("HideGoldUI",1);
	}
	
	void HideGoldUI()
	{
		goldUI.SetActive(false);	
	}
	
	/// <summary>
	/// The argument uses "torso", but the stored type is "torse". Nothing opens when the slot is
	/// empty or the argument is not recognized. The current icon's sprite name is reused as the
	/// resource path, and the buttons stay hidden because the item is already equipped.
	/// </summary>
	public void Show_stuff(string stuff) // helmet, torso or weapon
	{
		int id_item = -1;
		Image img_icon = icon_helmetUI;
		string itemName = string.Empty;
		
		if(stuff == "helmet" && equiped_helmet != -1)
		{
			id_item = equiped_helmet;
			img_icon = icon_helmetUI;
		}
		else if(stuff == "torso" && equiped_torse != -1)
		{
			id_item = equiped_torse;
			img_icon = icon_torseUI;
		}
		else if(stuff == "weapon" && equiped_weapon != -1)
		{
			id_item = equiped_weapon;
			img_icon = icon_weaponUI;
		}

		if(id_item != -1)
		{
			int local_id = ObscuredPrefs.GetInt("id_"+id_item,0);
			int local_level = ObscuredPrefs.GetInt("level_"+id_item,0);
			int local_str = ObscuredPrefs.GetInt("str_"+id_item,0);
			int local_agi = ObscuredPrefs.GetInt("agi_"+id_item,0);
			int local_quick = ObscuredPrefs.GetInt("quick_"+id_item,0);
			
			if(stuff == "helmet")
			{
				itemName = itemsManager.names_helmet[local_id];
			}
			else if(stuff == "torso")
			{
				itemName = itemsManager.names_face[local_id];
			}
			else if(stuff == "weapon")
			{
				itemName = itemsManager.names_real_weapon[local_id];
			}

			string local_type = (stuff == "torso") ? "torse" : stuff;
			Open_stats(id_item,img_icon.sprite.name,itemName,local_level,local_str,local_agi,local_quick,local_type,false);
		}
	}
	
	/// <summary>
	/// Acts on the slot last opened in the panel. The prefs are written before the rebuild so that
	/// the refreshed icons, row backgrounds and stars show the new choice.
	/// </summary>
	public void Equip()
	{
		string local_type = ObscuredPrefs.GetString("type_"+pos_item,string.Empty);
		
		if(local_type == "weapon")
		{
			Equip_weapon();
		}
		else if(local_type == "helmet")
		{
			Equip_helmet();
		}
		else if(local_type == "torse")
		{
			Equip_torse();
		}

		stuffManager.Refresh_stuff();
		OpenStatsGO.SetActive(false);
		Check_Current_stuff();
		Erase_old_inventory();
		Generate_inventory();
		Refresh_stars_stuff();
	}
	
	/// <summary>
	/// names_weapon holds the internal name saved as "device_wea" and passed to the weapon manager,
	/// while names_real_weapon holds the localized display name. Both arrays are indexed by the
	/// same catalog id, which defaults to 1 when the slot has none.
	/// </summary>
	public void Equip_weapon()
	{
		string name = string.Empty;
		string proj = string.Empty;
		int local_id = 0;
		local_id = ObscuredPrefs.GetInt("id_"+pos_item,1);
		name = itemsManager.names_weapon[local_id];
		proj = itemsManager.names_projectiles[local_id];
		ObscuredPrefs.SetString("device_wea",name);
		ObscuredPrefs.SetString("device_arr",proj);
		ObscuredPrefs.SetString(string.Empty,proj);
		ObscuredPrefs.SetInt("weapon_pos",pos_item);
		
		weaponManager.HideWeapon();
		weaponManager.ShowWeapon(name);
	}
	
	/// <summary>
	/// Stores both the slot position, used for stars and highlighting, and the catalog id, used for
	/// the icon.
	/// </summary>
	public void Equip_helmet()
	{
		int local_id = 0;
		local_id = ObscuredPrefs.GetInt("id_"+pos_item,1);
		ObscuredPrefs.SetInt("helmet_pos",pos_item);
		ObscuredPrefs.SetInt("id_helmet",local_id);
	}
	
	public void Equip_torse()
	{
		int local_id = 0;
		local_id = ObscuredPrefs.GetInt("id_"+pos_item,1);
		ObscuredPrefs.SetInt("id_faceStuff",local_id);
		ObscuredPrefs.SetInt("torse_pos",pos_item);
	}
	
	/// <summary>
	/// all_stars_equiped holds three stars each for the helmet (0–2), the torso (3–5) and the
	/// weapon (6–8), so it needs nine entries. Empty slots are left untouched.
	/// </summary>
	void Refresh_stars_stuff()
	{
		int level_stuff = 0;
		if(equiped_weapon != -1)
		{
			level_stuff = ObscuredPrefs.GetInt("level_"+equiped_weapon,0);
			if(level_stuff >= 1)
			{
				all_stars_equiped[6].sprite = Resources.Load<Sprite>("star_full");
			}
			
			if(level_stuff >= 2)
			{
				all_stars_equiped[7].sprite = Resources.Load<Sprite>("star_full");
			}
			else
			{
				all_stars_equiped[7].sprite = Resources.Load<Sprite>("star_empty");
			}
			
			if(level_stuff >= 3)
			{
				all_stars_equiped[8].sprite = Resources.Load<Sprite>("star_full");
			}
			else
			{
				all_stars_equiped[8].sprite = Resources.Load<Sprite>("star_empty");
			}
		}
		
		if(equiped_torse != -1)
		{
			level_stuff = ObscuredPrefs.GetInt("level_"+equiped_torse,0);
			if(level_stuff >= 1)
			{
				all_stars_equiped[3].sprite = Resources.Load<Sprite>("star_full");
			}
			
			if(level_stuff >= 2)
			{
				all_stars_equiped[4].sprite = Resources.Load<Sprite>("star_full");
			}
			else
			{
				all_stars_equiped[4].sprite = Resources.Load<Sprite>("star_empty");
			}
			
			if(level_stuff >= 3)
			{
				all_stars_equiped[5].sprite = Resources.Load<Sprite>("star_full");
			}
			else
			{
				all_stars_equiped[5].sprite = Resources.Load<Sprite>("star_empty");
			}
		}
		
		if(equiped_helmet != -1)
		{
			level_stuff = ObscuredPrefs.GetInt("level_"+equiped_helmet,0);
			if(level_stuff >= 1)
			{
				all_stars_equiped[0].sprite = Resources.Load<Sprite>("star_full");
			}
			
			if(level_stuff >= 2)
			{
				all_stars_equiped[1].sprite = Resources.Load<Sprite>("star_full");
			}
			else
			{
				all_stars_equiped[1].sprite = Resources.Load<Sprite>("star_empty");
			}
			
			if(level_stuff >= 3)
			{
				all_stars_equiped[2].sprite = Resources.Load<Sprite>("star_full");
			}
			else
			{
				all_stars_equiped[2].sprite = Resources.Load<Sprite>("star_empty");
			}
		}
	}
}
