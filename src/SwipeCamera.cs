using UnityEngine;

/// <summary>
/// The replay view's camera; ShareBackClick swaps it for RMCSmoothCamera.
/// </summary>
public class SwipeCamera : MonoBehaviour
{
}
