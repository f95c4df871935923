/*
 * Marks a square a selected troop can reach, labels it with its total cost, and moves the troop
 * there when left-clicked. On click it finds the selected troop, moves it, deducts the step cost,
 * destroys all Respawn-tagged movement, target and select tiles, then has the troop generate new
 * tiles from its new position.
 */
using UnityEngine;

public class MovementTile : MonoBehaviour {

	public int ring = 0;
	public int cost = 0;
	public int parenttroopmovepoints = 0;
	public int totalcost = 0;
	public bool playermovetile = false;
	public bool revisit = true;
	
	// Use this for initialization
	void Start () {
		// Step cost is (ring-1)*2+1 plus cost: ring 3 with cost 1 costs 6, so a troop with 5
		// points destroys this tile.
		if(parenttroopmovepoints - (((ring-1)*2)+1 + cost) < 0) {
			Destroy(this.gameObject);	
		}
	}
	
	public void OnGUI() {
		Vector3 guiPos = Camera.main.WorldToScreenPoint(transform.position);
		// Screen y is flipped because GUI coordinates start at the top of the screen.
		GUI.Label(new Rect(guiPos.x + 5, Screen.height - guiPos.y - 30, 30, 30), totalcost.ToString());
	}
	
	void OnMouseOver () {
		
		if(Input.GetMouseButtonDown(0) && playermovetile) {
			
	       	object[] objects = FindObjectsOfType(typeof(Troops)); 
			// Find the selected troop
			foreach (Troops go in objects) {
				if(go.State==Troops.stateSelected) {
					// Move the troop
					go.transform.position = new Vector3(transform.position.x, transform.position.y, -1);
					go.MovementValue = go.MovementValue - (((ring-1)*2)+1 + cost);
					destroymovetiles();
					go.generatemovetiles(go.transform.position, go.MovementValue, 0, 1);
					
					go.SetGUIMessage(""); 
					go.makeselectborder();
					go.setterraineffects();
				}
			}
		}
	}
	
	
	void destroymovetiles() {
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
		object[] selTiles = FindObjectsOfType(typeof(SelectTile));
		foreach (SelectTile go in selTiles) {
			if(go.tag == "Respawn") {
				Destroy(go.gameObject);
			}
		}
	}
}
