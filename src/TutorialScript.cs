using UnityEngine;

public class TutorialScript : MonoBehaviour {
}
