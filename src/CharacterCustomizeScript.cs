using UnityEngine;

/// <summary>
/// Dresses a player's cube: face, hair, hair colour and cube colour, each an index into its array.
/// </summary>
public class CharacterCustomizeScript : MonoBehaviour {

	public GameObject[] faces;
	public GameObject[] hair;
	public Material[] hairColor;
	public Material[] cubeColor;
	public MeshRenderer cubeMeshRenderer;

	public void Clear () {
		foreach (GameObject go in faces)
			go.SetActive (false);
		foreach (GameObject go in hair)
			go.SetActive (false);
	}

	public void SkinPlayer (int face, int hairStyle, int hairColour, int cubeColour) {
		faces[face].SetActive (true);
		hair[hairStyle].SetActive (true);
		foreach (MeshRenderer renderer in hair[hairStyle].GetComponentsInChildren<MeshRenderer> ())
			renderer.material = hairColor[hairColour];
		cubeMeshRenderer.material = cubeColor[cubeColour];
	}
}
