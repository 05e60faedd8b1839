using UnityEngine;

/// <summary>
/// Sits on "forSound" and holds the game's music and effect sources.
/// </summary>
public class BGSound : MonoBehaviour
{
    public AudioSource MenuSd, PlayAreaSd, ButtonSd, LoseGame, PeopleClap;

    public void bgStop()
    {
        MenuSd.Stop();
    }

    public void playAreaPlay()
    {
        PlayAreaSd.Play();
    }

    public void playAreaStop()
    {
        PlayAreaSd.Stop();
    }

    public void BTEffect()
    {
        ButtonSd.Play();
    }
}
