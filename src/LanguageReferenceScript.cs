/*
 * Sets this object's Text to the localized string numbered by reference, once in Awake.
 */
using UnityEngine;

public class LanguageReferenceScript : MonoBehaviour 
{
	public int reference;
	UnityEngine.UI.Text label;

	void Awake()
	{
		label = GetComponent<UnityEngine.UI.Text>();
		label.text = LanguageScript.get_string(reference);
	}

}
