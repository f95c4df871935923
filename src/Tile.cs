/*
 * Holds a helper that returns every troop to the idle state and destroys the Respawn-tagged
 * movement and target tiles; select tiles are left in place.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	void deselectanddestroymovetiles() {
	
		object[] goTroops = FindObjectsOfType(typeof(Troops));
		foreach (Troops go in goTroops) {
			go.State = Troops.stateIdle;
		}
		
		object[] moveTiles = FindObjectsOfType(typeof(MovementTile));
		foreach (MovementTile go in moveTiles) {
			
			if(go.tag == "Respawn") {
				Destroy(go.gameObject);
			}
		}
		object[] targtiles = FindObjectsOfType(typeof(TargetTile));
		foreach (TargetTile go in targtiles) {
			if(go.tag == "Respawn") {
				Destroy(go.gameObject);
			}
		}
	}
}
