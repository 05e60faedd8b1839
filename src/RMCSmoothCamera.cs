using UnityEngine;

/// <summary>
/// Follows the Player-tagged bike from behind and above, easing toward that spot each frame and
/// looking at the bike.
/// </summary>
public class RMCSmoothCamera : MonoBehaviour
{
    public float distance = 6f, height = 2.5f, damping = 3f;
    private Transform target;

    void LateUpdate()
    {
        if (!target)
        {
            GameObject bike = GameObject.FindGameObjectWithTag("Player");
            if (!bike)
            {
                return;
            }
            target = bike.transform;
        }

        Vector3 wanted = target.position - target.forward * distance + Vector3.up * height;
        transform.position = Vector3.Lerp(transform.position, wanted, Time.deltaTime * damping);
        transform.LookAt(target);
    }
}
