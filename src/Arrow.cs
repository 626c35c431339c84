using UnityEngine;

public class Arrow : MonoBehaviour {

	public PlayerController myPlayer;
	public float timeLoad;
	public bool doubleSize;

	public void Launch (Vector3 direction, bool onFire, int accuracy, int damage) {
	}
}
