using UnityEngine;

public class BotGeneratorScript : MonoBehaviour {

	public static string cubeName;
	public static string weapon;
}
