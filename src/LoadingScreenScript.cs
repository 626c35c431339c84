/*
 * Loads the "menu" scene asynchronously after a forced garbage collection, showing the load
 * progress on a slider each frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScreenScript : MonoBehaviour {
	
	private AsyncOperation async;
	public Slider loading;
	private float new_value;
	
	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
		// Start runs before the first Update, so async is already set by the time this line runs.
		loading.value = async.progress;
	}
	
	IEnumerator Start() {
		System.GC.Collect();
		async = Application.LoadLevelAsync("menu");
		yield return async;
	}
}
