using UnityEngine;

public class CameraFollowScript : MonoBehaviour {

	public Transform player;
	private Transform myTransform;
	/// <summary>
	/// Negative value places the camera behind the player on z.
	/// </summary>
	public float zOffset = -12f;
	void Start () {
		myTransform = transform;

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void LateUpdate()
	{
		// LateUpdate runs after every Update, so the player's move this frame is already applied;
		// x and y are copied, z shifted.
		myTransform.position = new Vector3 (player.position.x, player.position.y, player.position.z + zOffset); // to add an offset to distance the camera from player view so we can see wider scope of the surroundings. 
	}
}
