using UnityEngine;

/// <summary>
/// A projectile: flies along the direction it is launched in, faster with accuracy and charge;
/// hitting another player shows the damage on that player's health bar, with the shooter's ID.
/// </summary>
public class Arrow : Photon.MonoBehaviour {

	public PlayerController myPlayer;
	public float timeLoad;
	public bool doubleSize;
	public float speed = 15f;
	public float chargeSpeed = 15f;
	public float lifeTime = 3f;
	int damage;

	public void Launch (Vector3 direction, bool onFire, int accuracy, int damage) {
		this.damage = damage;
		if (doubleSize)
			transform.localScale = transform.localScale * 2f;
		Rigidbody body = GetComponent<Rigidbody> ();
		body.useGravity = false;
		body.velocity = direction.normalized * (speed + accuracy + chargeSpeed * timeLoad);
		Destroy (gameObject, lifeTime);
	}

	void OnTriggerEnter (Collider other) {
		if (myPlayer == null || other.tag != "Player" || other.gameObject == myPlayer.gameObject)
			return;
		if (photonView.isMine) {
			other.transform.Find ("Canvas_healthbar").GetComponent<PhotonView> ().RPC ("ShowDamage", PhotonTargets.All, damage, myPlayer.GetID ());
		}
		Destroy (gameObject);
	}
}
