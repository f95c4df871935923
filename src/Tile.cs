using UnityEngine;

public class Tile : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Sets every troop to idle, then removes "Respawn"-tagged move and target tiles; select tiles
	/// are left in place.
	/// </summary>
	void deselectanddestroymovetiles() {
	
		object[] goTroops = FindObjectsOfType(typeof(Troops));
		foreach (Troops go in goTroops) {
			go.State = Troops.stateIdle;
		}
		
		object[] moveTiles = FindObjectsOfType(typeof(MovementTile));
		MovementTile go2 = null;
		foreach (MovementTile go in moveTiles) {
			
			go2 = go;
			if(go2.tag.ToString() == "Respawn") {
				Destroy(go2.gameObject);
			}
		}
		object[] targtiles = FindObjectsOfType(typeof(TargetTile));
		TargetTile go3 = null;
		foreach (TargetTile go in targtiles) {
			go3 = go;
			if(go3.tag.ToString() == "Respawn") {
				Destroy(go3.gameObject);
			}
		}
	}
}
