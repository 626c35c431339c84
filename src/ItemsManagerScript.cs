/*
 * Holds the item catalog as parallel arrays indexed by the catalog id stored per slot under "id_".
 * Icons, internal weapon names and projectile names come from the inspector. Awake replaces the
 * display names with localized strings from LanguageScript, so anything reading these names must
 * run after it, as InventoryScript does in OnEnable.
 */
using UnityEngine;

public class ItemsManagerScript : MonoBehaviour 
{
	public GameObject[] items;
	public string[] icons_weapon;
	public string[] names_weapon;
	public string[] names_real_weapon;
	public string[] names_projectiles;
	public string[] icons_helmet;
	public string[] names_helmet;
	public string[] icons_face;
	public string[] names_face;

	/// <summary>
	/// The arrays must already hold at least 23 weapon, 20 helmet and 20 face entries, or these
	/// writes go out of range. Weapon names 11 to 13 all use string 143, and the later ranges jump
	/// to higher string numbers, so each index must match its string number.
	/// </summary>
	void Awake()
	{
		names_real_weapon[0] = LanguageScript.get_string(49);
		names_real_weapon[1] = LanguageScript.get_string(50);
		names_real_weapon[2] = LanguageScript.get_string(51);
		names_real_weapon[3] = LanguageScript.get_string(52);
		names_real_weapon[4] = LanguageScript.get_string(53);
		names_real_weapon[5] = LanguageScript.get_string(54);
		names_real_weapon[6] = LanguageScript.get_string(55);
		names_real_weapon[7] = LanguageScript.get_string(56);
		names_real_weapon[8] = LanguageScript.get_string(57);
		names_real_weapon[9] = LanguageScript.get_string(58);
		names_real_weapon[10] = LanguageScript.get_string(59);
		names_real_weapon[11] = LanguageScript.get_string(143);
		names_real_weapon[12] = LanguageScript.get_string(143);
		names_real_weapon[13] = LanguageScript.get_string(143);
		names_real_weapon[14] = LanguageScript.get_string(177);
		names_real_weapon[15] = LanguageScript.get_string(178);
		names_real_weapon[16] = LanguageScript.get_string(179);
		names_real_weapon[17] = LanguageScript.get_string(180);
		names_real_weapon[18] = LanguageScript.get_string(181);
		names_real_weapon[19] = LanguageScript.get_string(182);
		names_real_weapon[20] = LanguageScript.get_string(183);
		names_real_weapon[21] = LanguageScript.get_string(184);
		names_real_weapon[22] = LanguageScript.get_string(185);

		names_helmet[0] = LanguageScript.get_string(60);
		names_helmet[1] = LanguageScript.get_string(61);
		names_helmet[2] = LanguageScript.get_string(62);
		names_helmet[3] = LanguageScript.get_string(63);
		names_helmet[4] = LanguageScript.get_string(64);
		names_helmet[5] = LanguageScript.get_string(65);
		names_helmet[6] = LanguageScript.get_string(66);
		names_helmet[7] = LanguageScript.get_string(67);
		names_helmet[8] = LanguageScript.get_string(68);
		names_helmet[9] = LanguageScript.get_string(69);
		names_helmet[10] = LanguageScript.get_string(70);
		names_helmet[11] = LanguageScript.get_string(168);
		names_helmet[12] = LanguageScript.get_string(169);
		names_helmet[13] = LanguageScript.get_string(170);
		names_helmet[14] = LanguageScript.get_string(171);
		names_helmet[15] = LanguageScript.get_string(172);
		names_helmet[16] = LanguageScript.get_string(173);
		names_helmet[17] = LanguageScript.get_string(174);
		names_helmet[18] = LanguageScript.get_string(175);
		names_helmet[19] = LanguageScript.get_string(176);

		names_face[0] = LanguageScript.get_string(71);
		names_face[1] = LanguageScript.get_string(72);
		names_face[2] = LanguageScript.get_string(73);
		names_face[3] = LanguageScript.get_string(74);
		names_face[4] = LanguageScript.get_string(75);
		names_face[5] = LanguageScript.get_string(76);
		names_face[6] = LanguageScript.get_string(77);
		names_face[7] = LanguageScript.get_string(78);
		names_face[8] = LanguageScript.get_string(79);
		names_face[9] = LanguageScript.get_string(80);
		names_face[10] = LanguageScript.get_string(81);
		names_face[11] = LanguageScript.get_string(159);
		names_face[12] = LanguageScript.get_string(160);
		names_face[13] = LanguageScript.get_string(161);
		names_face[14] = LanguageScript.get_string(162);
		names_face[15] = LanguageScript.get_string(163);
		names_face[16] = LanguageScript.get_string(164);
		names_face[17] = LanguageScript.get_string(165);
		names_face[18] = LanguageScript.get_string(166);
		names_face[19] = LanguageScript.get_string(167);
	}

	void Start () 
	{
	}

	void Update () 
	{
	}
}
