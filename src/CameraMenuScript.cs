using UnityEngine;

/// <summary>
/// Menu camera: moves towards the transform set for the current menu position.
/// </summary>
public class CameraMenuScript : MonoBehaviour {

	public enum position {
		create,
		lobby,
		game_stats,
		buy_chest,
		open_chest
	}

	public position curr_position = position.lobby;
	// One target per position, in the order of the enum.
	public Transform[] all_positions;
	public float speed = 5f;

	void LateUpdate () {
		Transform target = all_positions[(int) curr_position];
		transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, Time.deltaTime * speed);
	}
}
