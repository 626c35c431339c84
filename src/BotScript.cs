using UnityEngine;

/// <summary>
/// Drives a bot's PlayerController through the joystick handlers a player uses: walks towards the
/// nearest other player, jumps now and then, aims, charges and fires.
/// </summary>
public class BotScript : MonoBehaviour {

	public float keepDistance = 6f;
	public float jumpEvery = 3f;
	public float chargeTime = 0.6f;
	public float fireEvery = 1.5f;
	PlayerController controller;
	float nextJump;
	float nextFire;
	/// <summary>
	/// -1 means the bot is not charging a shot.
	/// </summary>
	float releaseAt = -1;

	void Awake () {
		controller = GetComponent<PlayerController> ();
	}

	void OnEnable () {
		nextJump = Time.time + jumpEvery;
		nextFire = Time.time + fireEvery;
	}

	/// <summary>
	/// This stops the walk, so a disabled bot's player does not keep moving.
	/// </summary>
	void OnDisable () {
		controller.On_JoystickMoveEnd ();
	}

	void Update () {
		Transform target = Nearest ();
		if (target == null) {
			controller.On_JoystickMoveEnd ();
			return;
		}
		Vector3 toTarget = target.position - transform.position;
		// Aim uses x and y only. It is a zero vector when the target is at the same x and y.
		Vector2 aim = new Vector2 (toTarget.x, toTarget.y).normalized;

		// A due jump takes this frame's move, so the bot does not also walk on that frame.
		if (Time.time >= nextJump) {
			nextJump = Time.time + jumpEvery;
			controller.On_JoystickMove (new Vector2 (0, 1));
		} else if (Mathf.Abs (toTarget.x) > keepDistance) {
			controller.On_JoystickMove (new Vector2 (Mathf.Sign (toTarget.x), 0));
		} else {
			controller.On_JoystickMoveEnd ();
		}

		// While charging, fire is held every frame. It is released once chargeTime (0.6 s) has
		// passed since the charge began.
		if (releaseAt >= 0) {
			controller.On_JoystickFire (aim);
			if (Time.time >= releaseAt) {
				releaseAt = -1;
				controller.On_JoystickFireEnd ();
			}
		} else if (Time.time >= nextFire) {
			nextFire = Time.time + fireEvery;
			releaseAt = Time.time + chargeTime;
			controller.On_JoystickFire (aim);
		}
	}

	Transform Nearest () {
		Transform nearest = null;
		foreach (GameObject player in GameObject.FindGameObjectsWithTag ("Player")) {
			// Only other players count, never the bot's own object.
			if (player == gameObject)
				continue;
			if (nearest == null || Vector3.Distance (player.transform.position, transform.position) < Vector3.Distance (nearest.position, transform.position))
				nearest = player.transform;
		}
		return nearest;
	}
}
