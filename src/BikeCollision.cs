using UnityEngine;

/// <summary>
/// Sits on the bike and ends the run once the rider is off: a hit of the bike's body, or the
/// controller throwing the rider off, clears MZ.
/// </summary>
public class BikeCollision : MonoBehaviour
{
    /// <summary>
    /// True while the rider is still on.
    /// </summary>
    public bool MZ = true;
    private bool ended;

    void OnCollisionEnter(Collision collision)
    {
        if (MZ)
        {
            EZReplayManager.get.stop();
            MZ = false;
        }
    }

    void Update()
    {
        // Runs once; LevelComplete destroys this component, so nothing after the finish ends the run.
        if (!MZ && !ended)
        {
            ended = true;
            GetComponent<RMCRealisticMotorcycleController>().crashed = true;
            GameObject PA = GameObject.FindGameObjectWithTag("MainCamera");
            if (PA)
            {
                PA.GetComponent<PlayArea>().StartCoroutine("Crashed");
            }
        }
    }
}
