/*
 * Shows a character's look. Define_stuff activates the face, hair or helmet, face item and weapon
 * children picked by array indices, then sets the cube material. HairColor gives the hair and
 * eyebrow meshes the chosen color. Define_stats fills the name and level labels. Objects here are
 * only ever activated, never turned off, so a second Define_stuff call adds to whatever is already
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSkinLoadingScript : MonoBehaviour {

    public GameObject[] faces;
    public GameObject[] hair;
    public Material[] cubeColor;
    public Material[] hairColor;
    public MeshRenderer cubeMeshRenderer;
    public GameObject[] helmets;
    public GameObject[] stuff_face;
    public GameObject[] weapons;
    public Text nameUI;
    public Text levelUI;
    public Text starLevelUI;
    // Use this for initialization



    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Define_stats(string name, int level, int starLevel)
    {
        // Only nameUI is checked; the two level labels are expected to be assigned whenever it is.
        if (nameUI)
        {
            nameUI.text = name;
            levelUI.text = "" + level;
            starLevelUI.text = "" + starLevel;
        }
    }

    public Transform[] tmp;
    public Transform[] tmp2;
    private int pos_hair;
    private int pos_hair_color;
    private int pos_faces;

    /// <summary>
    /// Each index must be in range for its array. stuffH or stuffT of -1 means no helmet or no face
    /// item, and hair is shown only when there is no helmet.
    /// </summary>
    public void Define_stuff(int f, int h, int cc, int hc, int stuffH,  int stuffT,string weapon_name)
    {
        Debug.Log("valeur f " + f+" "+this.gameObject.name);
        // An empty slot at faces[f] skips all styling, but an f outside the array throws instead.
        if (faces[f] != null  )
        {
            
            // Saved for HairColor, which finds the hair and face children by these numbers used as
            // child names.
            pos_hair = h;
            pos_hair_color = hc; 
            pos_faces = f;
            faces[f].SetActive(true);
            cubeMeshRenderer.material = cubeColor[cc];
            if (stuffH == -1)
            {
                hair[h].SetActive(true);
            }
            
            HairColor();

            if (stuffH != -1)
            {
                helmets[stuffH].SetActive(true);
            }
            if (stuffT != -1)
            {
                stuff_face[stuffT].SetActive(true);
            }
            // The weapon name maps to an index into weapons. Any name not listed stays 0, the same
            // as "bow".
            int pos = 0;
            if (weapon_name == "bow")
            {
                pos = 0;
            }
            else if (weapon_name == "slingshot")
            {
                pos = 1;
            }
            else if (weapon_name == "Axe_001")
            {
                pos = 2;
            }
            else if (weapon_name == "Shuriken")
            {
                pos = 3;
            }
            else if (weapon_name == "Military_knife")
            {
                pos = 4;
            }
            else if (weapon_name == "Water_balloon")
            {
                pos = 5;
            }
            else if (weapon_name == "Crossbow")
            {
                pos = 6;
            }
            else if (weapon_name == "Ventouse")
            {
                pos = 7;
            }
            else if (weapon_name == "Can")
            {
                pos = 8;
            }
            else if (weapon_name == "Lance_romaine")
            {
                pos = 9;
            }
            else if (weapon_name == "Kunai")
            {
                pos = 10;
            }
            else if (weapon_name == "LegendaryWeapon_Hammer")
            {
                pos = 11;
            }
            else if (weapon_name == "LegendaryWeapon_Trident")
            {
                pos = 12;
            }
            else if (weapon_name == "LegendaryWeapon_Gun")
            {
                pos = 13;
            }
            else if (weapon_name == "Weapon_Gun")
            {
                pos = 14;
            }
            else if (weapon_name == "Weapon_Bones")
            {
                pos = 15;
            }
            else if (weapon_name == "Weapon_Broom")
            {
                pos = 16;
            }
            else if (weapon_name == "Weapon_SuctionCup")
            {
                pos = 17;
            }
            else if (weapon_name == "Weapon_Knife")
            {
                pos = 18;
            }
            else if (weapon_name == "Weapon_Mace")
            {
                pos = 19;
            }
            else if (weapon_name == "Weapon_Needle")
            {
                pos = 20;
            }
            else if (weapon_name == "Weapon_Blunderbuss")
            {
                pos = 21;
            }
            else if (weapon_name == "Weapon_Lance")
            {
                pos = 22;
            }
            weapons[pos].SetActive(true);
        }

    }

    /// <summary>
    /// Searches the children "body/Hairs/&lt;hair index&gt;" and "body/Faces/&lt;face index&gt;".
    /// Every transform named "hair" or "sourcil" found there gets hairColor[hc]. It runs after the
    /// face and hair have been activated in Define_stuff.
    /// </summary>
    private void HairColor()
    {
        // tmp and tmp2 keep the last lookup's transforms in public fields.
        tmp = transform.Find("body/Hairs/" + pos_hair).
                GetComponentsInChildren<Transform>();
        foreach (var obj in tmp)
        {
            if (obj.name == "hair")
            {
                Debug.Log("FOUND hair");
                obj.GetComponent<MeshRenderer>().material = hairColor[pos_hair_color];
            }
        }


        tmp2 = transform.Find("body/Faces/" + pos_faces).
        GetComponentsInChildren<Transform>();
        foreach (var obj in tmp2)
        {

            if (obj.name == "sourcil")
            {
                obj.GetComponent<MeshRenderer>().material = hairColor[pos_hair_color];
            }
        }
    }


}
