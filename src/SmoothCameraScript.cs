using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every added player in view: aims at their centre and backs off as they spread apart.
/// </summary>
public class SmoothCameraScript : MonoBehaviour {

	public float minDistance = 12f;
	public float smooth = 5f;
	List<Transform> players = new List<Transform> ();

	public void addPlayer (Transform player) {
		players.Add (player);
	}

	void LateUpdate () {
		players.RemoveAll (p => p == null);
		if (players.Count == 0)
			return;
		Vector3 centre = Vector3.zero;
		foreach (Transform p in players)
			centre += p.position;
		centre /= players.Count;
		float spread = 0;
		foreach (Transform p in players)
			spread = Mathf.Max (spread, Vector3.Distance (p.position, centre));
		Vector3 target = new Vector3 (centre.x, centre.y, -(minDistance + spread));
		transform.position = Vector3.Lerp (transform.position, target, Time.deltaTime * smooth);
	}
}
