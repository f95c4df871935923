/*
 * Marks which side holds an objective point. Each frame it linecasts half a unit to the right
 * along the Troops layer, and a unit found there sets the flag and Side from its object name.
 * OnGUI then draws that flag above the point through maincam. The last occupant's flag and side
 * stay after that unit leaves.
 */
using UnityEngine;

public class VictoryPoint : MonoBehaviour {
	public Texture FranceFlag;
	public Texture BritainFlag;
	public Texture PrussiaFlag;
	public Camera maincam;
	public string Side;
	private RaycastHit2D occupant;
	private Texture OccupantFlag;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		occupant = Physics2D.Linecast(transform.position, transform.position + new Vector3(0.5f, 0, 0), 1 << LayerMask.NameToLayer("Troops"));
		if (occupant.collider != null) {
			if (occupant.collider.gameObject.name.Contains ("French")) {
				OccupantFlag = FranceFlag;
				Side = "France";
			}
			// British and Prussian units both count as AngloAllies, and only their flags differ.
			if (occupant.collider.gameObject.name.Contains ("British")) {
				OccupantFlag = BritainFlag;
				Side = "AngloAllies";
			}
			if (occupant.collider.gameObject.name.Contains ("Prussian")) {
				OccupantFlag = PrussiaFlag;
				Side = "AngloAllies";
			}
		}
	}

	void OnGUI () {
		var screenposition = maincam.WorldToScreenPoint (transform.position);
		// Draws OccupantFlag even when no unit has occupied the point yet and it is still unset.
		GUI.DrawTexture (new Rect (screenposition.x, Screen.height - screenposition.y - 40, 30, 20), OccupantFlag);
	}
}
