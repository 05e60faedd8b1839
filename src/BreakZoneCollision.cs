/*
 * Calls SlowBike on the parent motorcycle controller when a Player-tagged collider enters this
 * trigger.
 */
using UnityEngine;

public class BreakZoneCollision : MonoBehaviour {

	void OnTriggerEnter(Collider player){

		if (player.transform.tag == "Player") {

			player.transform.GetComponentInParent<RMCRealisticMotorcycleController> ().SlowBike ();

		}

	
	
	}
}
