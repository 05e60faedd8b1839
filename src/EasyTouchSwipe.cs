using UnityEngine;

/// <summary>
/// Sits beside PlayArea. Turns a horizontal drag of the held mouse or touch into steering, and
/// counts the metres the chosen bike travels in this run for the HUD.
/// </summary>
public class EasyTouchSwipe : MonoBehaviour
{
    /// <summary>
    /// -1 to 1 over a quarter of the screen width; 0 once released.
    /// </summary>
    public static float swipeSteer;
    public static int dis;

    private bool held;
    private float startX;
    private float travelled;
    private Vector3 lastPosition;
    private Transform bike;
    private PlayArea playArea;

    void Start()
    {
        dis = 0;
        swipeSteer = 0;
        playArea = GetComponent<PlayArea>();
        bike = playArea.Bike[PlayerPrefs.GetInt("Bike")].transform;
        lastPosition = bike.position;
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (!held)
            {
                held = true;
                startX = Input.mousePosition.x;
            }
            swipeSteer = Mathf.Clamp((Input.mousePosition.x - startX) / (Screen.width / 4f), -1, 1);
        }
        else
        {
            held = false;
            swipeSteer = 0;
        }

        Vector3 position = bike.position;
        travelled += Vector3.Distance(position, lastPosition);
        lastPosition = position;
        dis = (int)travelled;
        playArea.PlayAreaDistanceText.text = dis.ToString();
    }
}
