/*
 * Shows a networked player's health bar and applies damage that arrives through Photon RPCs. The
 * owning client works out max life and armor from the stats of its equipped items in Awake, then
 * Start broadcasts them with DefineLife so every client's copy agrees. ShowDamage scales damage by
 * armor and shrinks the life bar, leaving a trailing damage bar that Late_damage catches up a
 * second later. On the owner's side, ShowDamage also reports death to the parent's PhotonView, and
 * RespawnLife restores full life.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class HealthBarScript : Photon.MonoBehaviour {

	public RectTransform lifeImage;
	public RectTransform damageImage;
	public Animator damageAnimator;
	public UnityEngine.UI.Text textDamage;
	private float maxSize;
	private int armor = 20;
	
	private float maxLife=100;
	private float currLife = 100;
    /// <summary>
    /// Damage multiplier derived from armor; armor 50 gives 1 - 15/150 = 0.9, so a 30 point hit
    /// deals 27.
    /// </summary>
    private float armorReduc;

    private PhotonView parentPhotonview;
    private int equiped_weapon ;
    private int equiped_helmet;
    private int equiped_torse;
    private PhotonView photoview;

    private bool isDie = false;
    
    void Awake () {
        
        maxSize = lifeImage.rect.width;

        parentPhotonview = transform.parent.GetComponent<PhotonView>();
        photoview = GetComponent<PhotonView>();

        // A slot with nothing saved defaults to -1, so its stat keys become "agi_-1" and
        // "quick_-1".
        equiped_weapon = ObscuredPrefs.GetInt("weapon_pos", -1);
        equiped_helmet = ObscuredPrefs.GetInt("helmet_pos", -1);
        equiped_torse = ObscuredPrefs.GetInt("torse_pos", -1);

        
        if (photonView.isMine)
        {
            // Max life is a base of 50 plus the "agi_" stat of each equipped slot; for example, 10
            // + 5 + 15 gives 80.
            maxLife = 50 + ObscuredPrefs.GetInt("agi_" + equiped_weapon, 0)
                + ObscuredPrefs.GetInt("agi_" + equiped_helmet, 0)
                + ObscuredPrefs.GetInt("agi_" + equiped_torse, 0);
           

            currLife = maxLife;

            armor = 0 + ObscuredPrefs.GetInt("quick_" + equiped_weapon, 0)
                + ObscuredPrefs.GetInt("quick_" + equiped_helmet, 0)
                + ObscuredPrefs.GetInt("quick_" + equiped_torse, 0);

        }
	

	}


    void Start()
    {
        armorReduc = 1 - armor*0.3f / 150;


        // Sent buffered, so players who join later still receive this player's life and armor.
        if (photonView.isMine)
            photonView.RPC("DefineLife", PhotonTargets.AllBuffered, (int) maxLife, armor);

    }


    [PunRPC]
    public void DefineLife (int life, int ownerArmor)
    {

        maxLife = life;
        currLife = life;
        armor = ownerArmor;
        armorReduc = 1 - armor*0.3f / 150;

        print("life: "+life + " // "+ currLife);

    }

    void Update () {
    }


    [PunRPC]
    public void ShowDamage (int damage, int targetID) {

       // The cast truncates; 25 damage at 0.9 becomes 22.
       int real_damage = (int) (damage * armorReduc);

        print("armor:"+armor+" // armorReduc:"+ armorReduc+ " // dmg:" +real_damage);

		currLife -= real_damage;

		// Life width scales linearly with remaining life; with a 200 wide bar, 60 of 80 life gives
		// 150.
		float newSize = currLife*maxSize/maxLife;
		damageImage.sizeDelta = lifeImage.sizeDelta;
		lifeImage.sizeDelta = new Vector2 ( newSize, lifeImage.rect.height) ;
        textDamage.text = real_damage + "";

       damageAnimator.Play("damage_animation",-1,0);

        // Only the owner reports death, and isDie makes sure GoDie and ArrowScore are sent once
        // per life.
        if (currLife <= 0 && isDie == false)
        {
            if (photonView.isMine)
            {
                isDie = true;
                parentPhotonview.RPC("GoDie", PhotonTargets.All);
                parentPhotonview.RPC("ArrowScore", PhotonTargets.AllBuffered, targetID);
            }
        }
        else
        {
            // Restarting the timer on each hit lets the trailing damage bar catch up one second
            // after the last hit in a burst.
            CancelInvoke("Late_damage");
            Invoke("Late_damage", 1);
        }


    }


    [PunRPC]
    public void RespawnLife()
    {
        // Also clears isDie, so the next lethal hit can report death again.
        currLife = maxLife;
        isDie = false;
            float newSize = currLife * maxSize / maxLife;
            damageImage.sizeDelta = lifeImage.sizeDelta;
            lifeImage.sizeDelta = new Vector2(newSize, lifeImage.rect.height);

        
    }

    void Late_damage()
    {
        damageImage.sizeDelta = lifeImage.sizeDelta;
    }






	
}
