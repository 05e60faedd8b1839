using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on "EZReplayManager" and holds what the replay view shares with the play screen.
/// </summary>
public class ManageEZ : MonoBehaviour
{
    public GameObject BikeBlast;
    public RMCSmoothCamera RSF;
    public Slider TimeSlider;
}
