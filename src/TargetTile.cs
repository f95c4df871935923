using UnityEngine;

/// <summary>
/// Marker type only; tile cleanup finds these by type and removes those tagged "Respawn".
/// </summary>
public class TargetTile : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
