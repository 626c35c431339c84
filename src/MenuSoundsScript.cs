/*
 * Plays one-shot menu sounds. Each public method plays a fixed index of sounds at the world origin
 * with its own volume, so sounds needs at least six clips (indices 0–5).
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSoundsScript : MonoBehaviour
{

    public AudioClip[] sounds;


    void Start()
    {

    }

    void Update()
    {

    }

    public void Button()
    {
        AudioSource.PlayClipAtPoint(sounds[0], Vector3.zero, 0.2f);
    }

    public void Sell_stuff()
    {
        AudioSource.PlayClipAtPoint(sounds[3], Vector3.zero, 0.6f);
    }

    public void Equip_stuff()
    {
        AudioSource.PlayClipAtPoint(sounds[2], Vector3.zero, 0.3f);
    }

    public void Buy_chest()
    {
        AudioSource.PlayClipAtPoint(sounds[4], Vector3.zero, 0.3f);
    }

    public void Close_panel()
    {
        AudioSource.PlayClipAtPoint(sounds[1], Vector3.zero, 0.5f);
    }

    public void Back_button()
    {
        AudioSource.PlayClipAtPoint(sounds[5], Vector3.zero, 0.3f);
    }
}
