using UnityEngine;

public class BotScript : MonoBehaviour {
}
