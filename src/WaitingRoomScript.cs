using UnityEngine;

public class WaitingRoomScript : MonoBehaviour {

	public static bool againstBot;
}
