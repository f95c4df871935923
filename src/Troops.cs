/*
 * A single unit on a hex board. It draws its own status with the immediate-mode GUI, and a left
 * click does one of two things. On one of the player's units it builds movement tiles around the
 * unit; on any other unit it resolves melee or ranged combat from whichever unit is currently
 * selected. All sharing between units happens through scene-wide FindObjectsOfType lookups of Map,
 * Troops and the tile types, and temporary tiles are tagged "Respawn" so one call can clear them.
 * The position strings built by settroopcoordinates must be current before tiles are generated or
 * combat runs, because both search them. Combat losses lower morale, and checkMorale may then push
 * a unit back a hex or wipe out its morale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Troops : MonoBehaviour {

	/// <summary>
	/// States are compared by string value. Every unit starts Idle, and
	/// deselectanddestroyactiontiles returns every unit to Idle.
	/// </summary>
	public static string stateIdle = "Idle";
	public static string stateSelected = "Selected";
	public static string stateMelee = "Melee";
	public static string stateBroken = "Broken";
	public static string stateTargeted = "Targeted";

	/// <summary>
	/// Prefab cloned once for each reachable hex. targethex is cloned onto each enemy hex that
	/// maketargethextile matches.
	/// </summary>
	public MovementTile rangehex;
	public GameObject targethex;
	public Texture MusketLoaded,MusketEmptied,SquareFormationIndicator;

	public SelectTile UnitSelected;
	public int GUIFontSize = 10;
    public GUIStyle HPstyle;
    public GUIStyle MPstyle;



	public int MovementValue;
	public int StrengthValue;
	public int MoraleValue;
	public int RangedAttackValue;
	public int MeleeValue;
	public string Side;
	public int weaponrange;
	public string type;
	public string unitClass;
	/// <summary>
	/// Overwritten by makemovehextile and maketargethextile with the last hex they visited.
	/// </summary>
	public Vector3 currentposition;
	/// <summary>
	/// rangering and stopring are the working state of generatemovetiles, which resets both to 0
	/// and false when it finishes.
	/// </summary>
	public int rangering;
	public bool stopring;
    public int StartStrengthValue;
    public int StartMoraleValue;
	public int StartMoveValue;
	public bool musketcharge;
	public bool squareformation;
	/// <summary>
	/// Both hold concatenated Vector3.ToString() positions that are searched with Contains. An
	/// enemy here is any unit whose Side differs from mapplayerside.
	/// </summary>
	public string troopCoordinates;
	public string enemyCoordinates;
	public string mapplayerside;
	public bool mapplayerhasaccess;
	/// <summary>
	/// Fraction of incoming damage that terrain removes: 0 (field, slope, raised), 0.5 (light
	/// forest) or 0.8 (farmhouse, which also blocks melee).
	/// </summary>
	public float terraindefbonus;
	/// <summary>
	/// Used as (1 - value) on incoming damage. Until setterraineffects runs, this starting 1.0
	/// makes that factor zero.
	/// </summary>
	public float elevationdefbonus=1.0f;
	public GameObject line;
	public Vector3 combatlineposA;
	public Vector3 combatlineposB;
	/// <summary>
	/// Multiplies this unit's own outgoing damage. setterraineffects derives it from terrain
	/// height.
	/// </summary>
	public float elevationofnbonus = 1f;

	/// <summary>
	/// With several Map objects, the one enumerated last decides both values.
	/// </summary>
	public void setplayerside(){
		var maps =  FindObjectsOfType (typeof(Map));
		foreach (Map map in maps) {
			mapplayerside = map.playerside;
			mapplayerhasaccess = map.playerhasaccess;
		}
	}


	public string State = stateIdle;




	/// <summary>
	/// Runs on every GUI event and refreshes the side first. WorldToScreenPoint counts y from the
	/// bottom and GUI counts it from the top, hence Screen.height - y. Icon sizes shrink as
	/// orthographicSize grows: at size 4 the musket icon is 16/4 = 4 pixels.
	/// </summary>
	public void OnGUI (){
		setplayerside ();
		var playerunitpos = Camera.main.WorldToScreenPoint (transform.position);
		if (mapplayerside == Side && type != "Cavalry") { 
			if (musketcharge) {
				GUI.DrawTexture (new Rect (playerunitpos.x - 15, Screen.height - playerunitpos.y -10, (int)(16f/Camera.main.orthographicSize), (int)(16f/Camera.main.orthographicSize)), MusketLoaded);
			} else {
				GUI.DrawTexture (new Rect (playerunitpos.x - 15, Screen.height - playerunitpos.y -10, (int)(16f/Camera.main.orthographicSize), (int)(16f/Camera.main.orthographicSize)), MusketEmptied);
			}
		}

		// The square-formation toggle button is offered only for the player's own selected unit.
		if (SquareFormationIndicator != null && mapplayerside == Side && State == stateSelected) {
			if((GUI.Button (new Rect (10 + Screen.width / 8, 6 * Screen.height / 10, Screen.width / 15, Screen.height / 15), SquareFormationIndicator))){
				squareformation = !squareformation;
			}
		}
		if (squareformation) {
			GUI.DrawTexture (new Rect (playerunitpos.x - 10, Screen.height - playerunitpos.y, (int)(110f/Camera.main.orthographicSize), (int)(110f/Camera.main.orthographicSize)), SquareFormationIndicator);
		}

		MPstyle.normal.textColor = Color.cyan;
		MPstyle.fontStyle = FontStyle.Bold;
		// At orthographicSize 5 the morale label uses (int)(60/5) = 12 and the strength label 90/5
		// = 18.
		MPstyle.fontSize = (int)(60/Camera.main.orthographicSize);
		GUI.Label(new Rect(playerunitpos.x + 10 , Screen.height - playerunitpos.y - 20, 60, 20), MoraleValue.ToString(), MPstyle);

		HPstyle.normal.textColor = Color.white;
		HPstyle.fontStyle = FontStyle.Bold;
		HPstyle.fontSize = (int)(90/Camera.main.orthographicSize);
		GUI.Label(new Rect(playerunitpos.x + 5 , Screen.height - playerunitpos.y, 30, 30), StrengthValue.ToString(), HPstyle);

		// Needs a LineRenderer on the same object. When combatlineposA equals combatlineposB, as
		// deselection leaves them, the line has no length.
		var combat_line = gameObject.GetComponent<LineRenderer> ();
		combat_line.enabled = true;
		combat_line.SetPosition (0, combatlineposA);
		combat_line.SetPosition (1, combatlineposB);
		combat_line.SetWidth (0.05f, 0.05f);
		combat_line.SetColors (Color.cyan, Color.cyan);
	}

	/// <summary>
	/// Called every frame while the cursor is over the unit. GetMouseButtonDown limits the action
	/// to the frame of a left click, and only when the Map grants access.
	/// </summary>
	void OnMouseOver () {

		if (Input.GetMouseButtonDown (0) && mapplayerhasaccess) {

			var maps =  FindObjectsOfType (typeof(Map));
			foreach (Map map in maps) {
				// The info panel drops the "(Clone)" suffix that Unity adds to instantiated
				// objects.
				map.GUIInformation = '\n' + gameObject.name.Replace ("(Clone)", string.Empty) + "\nMen: " + StrengthValue + "\nMorale: " + MoraleValue + "\nMelee: " + MeleeValue + "\nRange: " + weaponrange + "\nRanged Attack:" + RangedAttackValue;
			}
			SetGUIMessage (string.Empty);
			// The coordinate strings must be rebuilt before tile generation or combat, since both
			// read them.
			settroopcoordinates ();
			if (mapplayerside == Side) {
				// Clicking a unit that is already selected deselects it and clears its tiles.
				if (State == stateSelected) {
					deselectanddestroyactiontiles ();
				} 
				else {
					// Runs MovementValue + 1 times, and each pass starts by destroying every
					// temporary tile. Only the tiles from the last pass remain.
					for (int k = 0; k <= this.MovementValue;k++){
						deselectanddestroyactiontiles ();
						State = stateSelected;
						if (MovementValue > 0) {
							// The first expansion starts at the unit with ring offset 0 and cost
							// offset 1, so a first-ring tile's cost is just its terrain cost.
							generatemovetiles (this.transform.position, MovementValue, 0, 1);
							// Expands outward in order of total cost: on pass i, only tiles whose
							// totalcost is exactly i grow new tiles from their own position.
							for (int i = 1; i < MovementValue; i++) {
								//gets a list of the added movement tiles as to not get stuck in a infinite loop on creating more tiles to revisit...
								var movementTilesRaw = FindObjectsOfType (typeof(MovementTile));
								var movementTilesMatched = new List<MovementTile> ();
								foreach (MovementTile mt in movementTilesRaw) {
									if (mt.revisit) {
										movementTilesMatched.Add (mt);
									}
								}	
								foreach (MovementTile mt in movementTilesMatched) {
									if (mt.totalcost == i) {
										// Remaining points are the full allowance minus the tile's
										// totalcost. For example, MovementValue 4 and a tile with
										// ring 1 and cost 1 give totalcost 2*0+1+1 = 2, so that
										// tile expands with 2 points.
										generatemovetiles (mt.transform.position, MovementValue - (2 * (mt.ring - 1) + 1 + mt.cost), mt.ring, mt.cost);
										// Clearing revisit keeps this tile out of later passes.
										mt.revisit = false;
									}
								}
								movementTilesMatched.Clear ();
							}
						}
						makeselectborder();
						setterraineffects ();
					}}
			}
			else {
				// Clicking a unit not on the player's side fights it with whatever unit is
				// selected.
				combat ();
			}
		}

	}
	/// <summary>
	/// The "Respawn" tag lets deselectanddestroyactiontiles remove this border.
	/// </summary>
	public void makeselectborder(){
		var makeSelect = (SelectTile)Instantiate (UnitSelected);
		makeSelect.transform.position = transform.position;
		makeSelect.tag = "Respawn";
	}
	/// <summary>
	/// Does nothing inside the board bounds check for points outside it. Inside, each 0.1-long
	/// linecast only senses what lies at the point: units, existing move tiles (z from -20 to 0),
	/// or terrain and obstructions.
	/// </summary>
	Vector3 makemovehextile(Vector3 hextileposition, int paramring, int addtoring, int addtocost)
	{

		if (hextileposition.x > -0.75f && hextileposition.x < 11.75f && hextileposition.y > -14.25f && hextileposition.y < 0.75f) {
			RaycastHit2D troopoverlap = Physics2D.Linecast (hextileposition, hextileposition + new Vector3 (0.1f, 0, 0), 1 << LayerMask.NameToLayer ("Troops"), -2.0f, 2.0f);
			RaycastHit2D friendlytroopoverlap = Physics2D.Linecast (hextileposition, hextileposition + new Vector3 (0.1f, 0, 0), 1 << LayerMask.NameToLayer ("MoveTile"), -20f, 0f);
			RaycastHit2D terrainoverlap = Physics2D.Linecast (hextileposition, hextileposition + new Vector3 (0.1f, 0, 0), 1 << LayerMask.NameToLayer ("Terrain") | 1 << LayerMask.NameToLayer ("Obstruction"), -2.0f, 2.0f);


			// Later name matches override earlier ones, so the order of these checks decides the
			// cost; a name containing both "mud" and "road" costs 0.
			int terraincost = 0;

			if (terrainoverlap.collider.gameObject.name.Contains ("field")) {
				terraincost = 1;
			}
			if (terrainoverlap.collider.gameObject.name.Contains ("lightforrest")) {
				terraincost = 2;
			}
			if (terrainoverlap.collider.gameObject.name.Contains ("mud")) {
				terraincost = 3;
			}
			if (terrainoverlap.collider.gameObject.name.Contains ("farmhouse")) {
				terraincost = 3;
			}
			if (terrainoverlap.collider.gameObject.name.Contains ("road")) {
				terraincost = 0;
			}
			if (terrainoverlap.collider.gameObject.name.Contains ("slope")) {
				terraincost = 2;
			}

			if (terrainoverlap.collider.gameObject.name.Contains ("raised")) {
				terraincost = 1;
			}


			// A tile is made only on a hex free of units and move tiles, and only if MovementValue
			// covers terrain cost plus ring. Example: MovementValue 3, ring 2 and mud (3) need 5,
			// so no tile.
			if (troopoverlap.collider == null && MovementValue >= (terraincost + paramring) && friendlytroopoverlap.collider == null) {

				//create a move tile
				var makeHex = (MovementTile)Instantiate (rangehex);
				makeHex.transform.position = hextileposition;
				makeHex.tag = "Respawn";
				makeHex.ring = paramring + addtoring;
				// Costs accumulate along a path. A first-ring field tile from the unit gets cost 1
				// + 0 = 1 and totalcost 2*(1-1)+1+1 = 2.
				makeHex.cost = terraincost + (addtocost - 1);
				makeHex.totalcost = 2 * (makeHex.ring - 1) + 1 + makeHex.cost;
				makeHex.parenttroopmovepoints = MovementValue;
				makeHex.playermovetile = string.Equals (Side, mapplayerside);

			} else if (enemyCoordinates.Contains (hextileposition.ToString ())) {
				stopring = true;
			}

			// Any terrain other than field also stops later rings. The ring being walked still
			// completes, because stopring is only checked between rings.
			if (!terrainoverlap.collider.gameObject.name.Contains ("field")) {
				stopring = true;
			} 
		} 


		// Each walking step adds -1 to z, so resetting z to -1 here keeps the next step from
		// drifting further.
		hextileposition = new Vector3 (hextileposition.x, hextileposition.y, -1.0f);
		return currentposition = hextileposition;
	}


	Vector3 maketargethextile(Vector3 hextileposition, int paramring)
	{
		// Builds the "(x, y, " prefix with one decimal each, so the match ignores z.
		if (enemyCoordinates.Contains ("(" + Math.Round (hextileposition.x, 1).ToString ("F1") + ", " + Math.Round (hextileposition.y, 1).ToString ("F1") + ", ")) {
			var makeHex = (GameObject)Instantiate (targethex);
			makeHex.transform.position = hextileposition;
			makeHex.tag = "Respawn";
			stopring = true;
		} 



		return currentposition = hextileposition;
	}

	// Destroy all targets
	public void deselectanddestroyactiontiles()
	{

		// Resets every unit, not only this one, to Idle and collapses its combat line onto its own
		// position.
		var allTroops = FindObjectsOfType (typeof(Troops));
		foreach (Troops troop in allTroops) {
			troop.State = stateIdle;
			troop.combatlineposA = troop.transform.position;
			troop.combatlineposB = troop.transform.position;
		}
		var movetiles = FindObjectsOfType (typeof(MovementTile));

		// Only tiles tagged "Respawn" are destroyed. Untagged tiles of these types stay in the
		// scene.
		foreach (MovementTile movetile in movetiles) {
			if(movetile.tag == "Respawn"){
				Destroy (movetile.gameObject);
			}
		}
		var targettiles = FindObjectsOfType (typeof(TargetTile));

		foreach (TargetTile targettile in targettiles) {
			if(targettile.tag == "Respawn"){
				Destroy (targettile.gameObject);
			}
		}

		var selecttiles = FindObjectsOfType (typeof(SelectTile));
		foreach (SelectTile selecttile in selecttiles) {
			if(selecttile.tag == "Respawn"){
				Destroy (selecttile.gameObject);
			}
		}
	}
	/// <summary>
	/// Both strings include this unit's own position. A unit whose Side differs from mapplayerside
	/// counts as an enemy.
	/// </summary>
	void settroopcoordinates(){
		troopCoordinates = string.Empty;
		enemyCoordinates = string.Empty;
		var units = FindObjectsOfType (typeof(Troops));
		foreach (Troops unit in units) {
			troopCoordinates += unit.transform.position.ToString ();
			if (unit.Side != mapplayerside) {
				enemyCoordinates += unit.transform.position.ToString ();
			}
		}
		Debug.Log ("All Troop Coordinates: " + troopCoordinates);
		Debug.Log ("Enemy Troop Coordinates: " + enemyCoordinates);
	}
	/// <summary>
	/// Every unit in state Selected attacks this unit, in enumeration order.
	/// </summary>
	public void combat(){
		var units = FindObjectsOfType (typeof(Troops));
		foreach (Troops objunitmotion in units) {
			if (objunitmotion.State == stateSelected) {
				//calculate distance between two pieces
				float distance = Vector3.Distance (objunitmotion.transform.position, transform.position);
				// Rolls come from digits of the fraction of Time.time. Convert.ToInt32 rounds, so
				// 12.3456789 leaves 0.3456789, formatted ".3456789". Substring(2,2) gives attacker
				// 45 and Substring(4,2) gives defender 67; checkMorale takes 89.
				string stringdecimal = (Time.time-Convert.ToInt32(Time.time)).ToString(".0000000");
				stringdecimal = stringdecimal.Substring(2, 2);
				float combatdecimalmultuplierattacker = float.Parse(stringdecimal);
				string stringdecimal2 = (Time.time-Convert.ToInt32(Time.time)).ToString(".0000000");
				stringdecimal2 = stringdecimal2.Substring(4, 2);
				float combatdecimalmultuplierdefender = float.Parse (stringdecimal2);
				float resultattacker = 0;
				float resultdefender = 0;
				float totalStartStrength = objunitmotion.StrengthValue;
                float totalTargetStartStrength = this.StrengthValue;
                bool attacktriggered = false;
				// Melee runs only at adjacent range (under 1.25, where one hex step is 1). It is
				// blocked when the attacker is in square or the target's terrain bonus is 0.8 or
				// more.
				while (distance < 1.25f && (!objunitmotion.squareformation && terraindefbonus < 0.8f)) {
					Debug.Log ("Melee");
					// Rolls are floored at 10. A loaded musket adds 10 to its side's roll and is
					// then spent.
					if (combatdecimalmultuplierattacker < 10) {
						combatdecimalmultuplierattacker = 10;
					}
					if (combatdecimalmultuplierdefender < 10) {
						combatdecimalmultuplierdefender = 10;
					}
					if (objunitmotion.musketcharge) {
						combatdecimalmultuplierattacker += 10;
						objunitmotion.musketcharge = false;
					}
					if (this.musketcharge) {
						combatdecimalmultuplierdefender += 10;
						this.musketcharge = false;
					}

					// Example: strength 100, morale 5, melee 3 and roll 45 give 100*5*3*45/3500 =
					// 19.29. That value is then scaled by the attacker's offence elevation and by
					// both of the target's defence factors.
					resultattacker = (objunitmotion.StrengthValue * objunitmotion.MoraleValue * objunitmotion.MeleeValue) * combatdecimalmultuplierattacker / 3500 * objunitmotion.elevationofnbonus * ( 1 - terraindefbonus )* (1-elevationdefbonus);
					resultdefender = (this.StrengthValue * this.MoraleValue * this.MeleeValue) * combatdecimalmultuplierdefender / 3500 * this.elevationofnbonus * ( 1 - objunitmotion.terraindefbonus) * (1-objunitmotion.elevationdefbonus);
					//can't charge squared infantry even if 1 move away
					if (objunitmotion.type == "Cavalry") {
						if (squareformation && type == "Infantry") {
							resultattacker = 0.1f * resultattacker;
							resultdefender = 2 * resultdefender;
						}

						if (type == "Artillery") {
							resultattacker = 2 * resultattacker;
							resultdefender = 0.5f * resultdefender;
						}
					} 

					if (type == "Cavalry" && objunitmotion.type == "Artillery") {
						resultdefender = 2 * resultdefender;
						resultattacker = 0.5f * resultattacker;
					}

                    // Convert.ToInt32 rounds to the nearest integer, so 19.29 removes 19 men.
                    objunitmotion.StrengthValue = objunitmotion.StrengthValue - Convert.ToInt32 (resultdefender);
					StrengthValue = StrengthValue - Convert.ToInt32 (resultattacker);
					MovementValue = 0;
					objunitmotion.MovementValue = 0;
					State = stateMelee;
					objunitmotion.State = stateMelee;
					deselectanddestroyactiontiles ();
                    attacktriggered = true;
					combatlineposA = objunitmotion.transform.position;
					combatlineposB = this.transform.position;
					// Morale loss counts total losses since the start, not this round's.
					// StartStrengthValue 100 and strength 81 give (19/10) rounded = 2 morale lost,
					// and since 2 > 1 a morale check follows.
					if (totalStartStrength > objunitmotion.StrengthValue){
                        objunitmotion.MoraleValue = objunitmotion.MoraleValue - Convert.ToInt32((objunitmotion.StartStrengthValue - objunitmotion.StrengthValue)/10.0f);

                        if (Convert.ToInt32((objunitmotion.StartStrengthValue - objunitmotion.StrengthValue)/10.0f) > 1)
                        {
                            checkMorale(objunitmotion, this);
                        }
                    }
                    if (totalTargetStartStrength > this.StrengthValue)
                    {
                        this.MoraleValue = this.MoraleValue - Convert.ToInt32((StartStrengthValue - this.StrengthValue)/10.0f);

                        if (Convert.ToInt32((StartStrengthValue - this.StrengthValue) / 10.0f) > 1)
                        {
                            checkMorale(this, objunitmotion);
                        }
                    }
					// Recomputed because checkMorale may have moved either unit.
					distance = Vector3.Distance (objunitmotion.transform.position, transform.position);
					// It also ends once either unit is out of the fight, or when a round costs neither
					// side a man, as the rolls stay the same for every round.
					if (StrengthValue < 1 || MoraleValue < 1 || objunitmotion.StrengthValue < 1 || objunitmotion.MoraleValue < 1 || Convert.ToInt32 (resultattacker) == 0 && Convert.ToInt32 (resultdefender) == 0) break;
                }
                // Ranged fire needs the attacker's musket still loaded; a melee round above spends
                // it.
                if (objunitmotion.musketcharge) {
					if (enemyCoordinates.Contains (transform.position.ToString ())) {
						Debug.DrawLine (objunitmotion.transform.position, transform.position, Color.green, 5.0f);
						// Line of sight allows at most two units on the line (the shooter and the
						// target). It counts obstructions on the line minus those touching either
						// end, and needs the target within weaponrange. Because && binds tighter
						// than ||, artillery passes regardless.
						RaycastHit2D[] rangeline = Physics2D.LinecastAll (objunitmotion.transform.position, transform.position, 1 << LayerMask.NameToLayer ("Troops"));
						RaycastHit2D[] rangelinebarrier = Physics2D.LinecastAll (objunitmotion.transform.position, transform.position, 1 << LayerMask.NameToLayer ("Obstruction"));
						RaycastHit2D[] rangelinebarriersource = Physics2D.LinecastAll (objunitmotion.transform.position, objunitmotion.transform.position + new Vector3 (0.5f, 0, 0),  1 << LayerMask.NameToLayer ("Obstruction"));
						RaycastHit2D[] rangelinebarriertarget = Physics2D.LinecastAll (transform.position, transform.position + new Vector3 (0.5f, 0, 0),  1 << LayerMask.NameToLayer ("Obstruction"));
						if (rangeline.Length <= 2 && rangelinebarrier.Length - rangelinebarriersource.Length - rangelinebarriertarget.Length < 1 && distance <= objunitmotion.weaponrange || objunitmotion.type == "Artillery") {
							Debug.Log (combatdecimalmultuplierattacker);
							// Example: RangedAttackValue 20, MovementValue 2, distance 2 and roll
							// 45 give 22/200*45 = 4.95 before terrain and elevation factors, so 5
							// men are removed. A target in square takes double.
							resultattacker = (((objunitmotion.RangedAttackValue + objunitmotion.MovementValue) / (distance * 100f)) * combatdecimalmultuplierattacker) * (1 - terraindefbonus )* (1-elevationdefbonus) * objunitmotion.elevationofnbonus;
							if (squareformation) {
								resultattacker *= 2;
							}
							StrengthValue = StrengthValue - Convert.ToInt32 (resultattacker);
							Debug.Log ("Ranged: " + resultattacker);
							objunitmotion.musketcharge = false;
							attacktriggered = true;
							deselectanddestroyactiontiles ();
							objunitmotion.MovementValue = 0;
							combatlineposA = objunitmotion.transform.position;
							combatlineposB = this.transform.position;
							SetGUIMessage (string.Empty);
						} else {
							SetGUIMessage ("Target is out of range or blocked");
							combatlineposA = this.transform.position;
							combatlineposB = this.transform.position;
						}

                        // Applies the same morale rule as melee, based on losses since
                        // StartStrengthValue.
                        if (totalStartStrength > objunitmotion.StrengthValue)
                        {
                            objunitmotion.MoraleValue = objunitmotion.MoraleValue - Convert.ToInt32((objunitmotion.StartStrengthValue - objunitmotion.StrengthValue) / 10.0f);
                            if (Convert.ToInt32 ((objunitmotion.StartStrengthValue - objunitmotion.StrengthValue) / 10.0f) > 1) {
                                checkMorale (objunitmotion, this);
                            }
                        }
                        if (totalTargetStartStrength > this.StrengthValue)
                        {
                            this.MoraleValue = this.MoraleValue - Convert.ToInt32((StartStrengthValue - this.StrengthValue) / 10.0f);

                            if (Convert.ToInt32((StartStrengthValue - this.StrengthValue) / 10.0f) > 1)
                            {
                                checkMorale(this, objunitmotion);
                            }
                        }
                    }
				}

                // A unit is removed once its strength or morale drops below 1, or when a retreat
                // has left it outside the board bounds.
                if (objunitmotion.StrengthValue < 1 || objunitmotion.MoraleValue < 1) {
					Destroy (objunitmotion.gameObject);
				}
				
				if (StrengthValue < 1 || MoraleValue < 1) {
					Destroy (gameObject);
				}
				
				if (transform.position.y < -14.25f || transform.position.y > 0.75f || transform.position.x < -0.75 || transform.position.x > 11.75f) {
					Destroy (gameObject);
					
				}
				if (objunitmotion.transform.position.y < -14.25f || objunitmotion.transform.position.y > 0.75f || objunitmotion.transform.position.x < -0.75 || objunitmotion.transform.position.x > 11.75f) {
					Destroy (objunitmotion.gameObject);
					
				}
			}
		}
	}
	/// <summary>
	/// The roll is two digits over 100, for example 0.89, checked against morale/10. Morale 5 gives
	/// 0.5, so 0.89 fails and the unit retreats; morale 10 or more can never fail.
	/// </summary>
	private void checkMorale(Troops objunitmotion, Troops objunitagainst){
		string stringdecimal = (Time.time-Convert.ToInt32(Time.time)).ToString(".0000000");
		stringdecimal = stringdecimal.Substring(6, 2);
		float moralecheck = float.Parse(stringdecimal);
		float moralecheck2 =  moralecheck / 100f;

		float checkagainst = (objunitmotion.MoraleValue / 10.0f);
		bool retreated = false;
		//roll condition vs morale
		if (moralecheck2 > checkagainst) { 
			//get unit facing into that angle
			Vector3 direction = getretreatdirection (objunitmotion.transform.position, objunitagainst.transform.position);
			// Tries the hex one step away, then two and three steps in the same direction, while
			// troopCoordinates lists the earlier ones as occupied.
			int tries = 1;
			while(!retreated && tries < 3){
				if (!troopCoordinates.Contains ((objunitmotion.transform.position+direction).ToString())) {
					retreated = true;
				} else {
					tries++;
					// The step grows to 2x and then 3x the base hex step.
					direction = tries * getretreatdirection (objunitmotion.transform.position, objunitagainst.transform.position);
					objunitmotion.State = stateBroken;
				}
			}
			// Reads the terrain under the unit's current hex. A unit in a farmhouse never moves
			// back.
			RaycastHit2D occupationofretreatspace = Physics2D.Linecast (objunitmotion.transform.position, objunitmotion.transform.position + new Vector3 (0.1f, 0, 0), 1 << LayerMask.NameToLayer("Terrain") | 1 << LayerMask.NameToLayer("Obstruction"), -2.0f, 2.0f);
			if (occupationofretreatspace.collider != null) {
				if (!occupationofretreatspace.collider.gameObject.name.Contains ("farmhouse")) {
					// The unit moves only if no unit sits on the chosen retreat hex.
					RaycastHit2D occupationofretreattile = Physics2D.Linecast (objunitmotion.transform.position + direction, objunitmotion.transform.position + direction + new Vector3 (0.1f, 0, 0), 1 << LayerMask.NameToLayer("Troops"), -2.0f, 2.0f);
					if (occupationofretreattile.collider == null) {
						objunitmotion.transform.position += direction;

						// The unit breaks when the roll beats morale/10 by more than 0.1.
						if (moralecheck2 - 0.1 > objunitmotion.MoraleValue / 10.0f) {
							objunitmotion.State = stateBroken;
						} 
					}
				} 

				// When every retreat hex was listed as occupied, morale drops to 0, and combat
				// then destroys the unit.
				if (tries == 3) {
					objunitmotion.MoraleValue = 0;
					Debug.Log ("Unit was anihilated!");
				}
			}
		}
	}
	/// <summary>
	/// dx and dy are the plain differences from the opponent to the unit. The flipped angle points
	/// toward the opponent, and each 60-degree sector maps to the opposite hex step. Example: unit
	/// (1,0), opponent (0,0) gives 90, flipped to -90, which picks (√3/2, -0.5).
	/// </summary>
	private Vector3 getretreatdirection(Vector3 posmotion, Vector3 posagainst){
		Vector3 direction = new Vector3 (0, 1f, 0);
		float dx = 0;
		float dy = 0;
		if(posmotion.x - posagainst.x > 0){
			dx = Math.Abs (posmotion.x - posagainst.x);
		} else {
			dx = -1* Math.Abs (posmotion.x - posagainst.x);
		}
		if(posmotion.y - posagainst.y > 0){
			dy = Math.Abs (posmotion.y - posagainst.y);
		} else {
			dy = -1 * Math.Abs (posmotion.y - posagainst.y);
		}
		//adapted from http://stackoverflow.com/questions/2732237/when-given-two-coordinate-points-how-would-you-find-the-direction-between-them
		float theta_radians = Mathf.Atan2 (dx,dy);
		float theta_degrees = theta_radians * 180 / Mathf.PI;
		if (theta_degrees > 0) {
			theta_degrees -= 180;
		} else {
			theta_degrees += 180;
		}
		if (theta_degrees >= 30 && theta_degrees < 90) {
			direction = new Vector3 (-Mathf.Sqrt (3) / 2, -0.5f, 0);
		}
		if (theta_degrees >= -30 && theta_degrees < 30) {
			direction = new Vector3 (0, -1f, 0);
		}
		if (theta_degrees >= -90 && theta_degrees < -30) {
			direction = new Vector3 (Mathf.Sqrt (3) / 2, -0.5f, 0);
		}
		if (theta_degrees >= -150 && theta_degrees < -90) {
			direction = new Vector3 (Mathf.Sqrt (3) / 2, 0.5f, 0);
		}
		// Angles from 150 to 180 degrees also keep this default step.
		if (theta_degrees >= -180 && theta_degrees < -150) {
			direction = new Vector3 (0, 1f, 0);
		}
		if (theta_degrees >= 90 && theta_degrees < 150) {
			direction = new Vector3 (-Mathf.Sqrt (3) / 2, 0.5f, 0);
		}

		return direction;
		//pick direction using converted radians to degrees (http://stackoverflow.com/questions/15766436/how-to-get-the-angle-between-2-points-relative-to-x-axis)
	}
	/// <summary>
	/// Rings run while rangering &lt; MovePoints/2, using decimal division so odd values count: 3
	/// points give 1.5, so rings 1 and 2. Each ring starts rangering hexes straight up and walks
	/// six sides. The last side is one step short, so a ring visits 6*rangering hexes.
	/// </summary>
	public void generatemovetiles(Vector3 currentposition, int MovePoints, int addtoring, int addtocost){
		decimal halfMovePoints = (decimal)MovePoints / 2;
		while (rangering < halfMovePoints && stopring == false) {
			rangering++;
			Vector3 tileposition = currentposition;
			tileposition = makemovehextile (new Vector3 (0.0f, 1.0f, 0.0f) * rangering + tileposition + new Vector3 (0, 0, -1.0f), rangering, addtoring, addtocost);
			//go up left
			for (int i = 0; i < rangering; ++i) {
				tileposition = makemovehextile (tileposition + new Vector3 (-Mathf.Sqrt (3) / 2, -0.5f, -1.0f), rangering, addtoring, addtocost);
			}
			for (int i = 0; i < rangering; ++i) {
				tileposition = makemovehextile (tileposition + new Vector3 (0.0f, -1.0f, -1.0f), rangering, addtoring, addtocost);
			}
			
			for (int i = 0; i < rangering; ++i) {
				tileposition = makemovehextile (tileposition + new Vector3 (Mathf.Sqrt (3) / 2, -0.5f, -1.0f), rangering, addtoring, addtocost);
			}
			
			for (int i = 0; i < rangering; ++i) {
				tileposition = makemovehextile (tileposition + new Vector3 (Mathf.Sqrt (3) / 2, 0.5f, -1.0f), rangering, addtoring, addtocost);
			}
			for (int i = 0; i < rangering; ++i) {
				tileposition = makemovehextile (tileposition + new Vector3 (0.0f, 1.0f, -1.0f), rangering, addtoring, addtocost);
			}
			for (int i = 0; i < rangering-1; ++i) {
				tileposition = makemovehextile (tileposition + new Vector3 (-Mathf.Sqrt (3) / 2, 0.5f, -1.0f), rangering, addtoring, addtocost);
			}
			
			
		}
		// Reset so the next call, including the nested calls from OnMouseOver, starts again from
		// ring 0.
		stopring = false;
		rangering = 0;
	}			
	
	private void setTargets(){
		string targetstring = string.Empty;

		var targettiles = FindObjectsOfType (typeof(TargetTile));

		foreach (TargetTile targethextile in targettiles) {
			targetstring += targethextile.transform.position.ToString ();
		}

		var allTroops = FindObjectsOfType (typeof(Troops));
		foreach (Troops troop in allTroops) {
			// The key uses x rounded to one decimal but y unrounded. It must match the text that
			// TargetTile positions produce.
			string x = '(' + System.Math.Round(troop.transform.position.x, 1).ToString() + ", " + troop.transform.position.y + ", " ;
			if (targetstring.Contains (x)) {
				// Any unit standing on a target tile is marked Targeted.
				troop.State = stateTargeted;
			}
		}
		
	}
	private void unsetTargets(){
		string targetstring = string.Empty;
		
		var targettiles = FindObjectsOfType (typeof(TargetTile));
		
		foreach (TargetTile targethextile in targettiles) {
			targetstring += targethextile.transform.position.ToString ();
		}
		
		var allTroops = FindObjectsOfType (typeof(Troops));
		foreach (Troops troop in allTroops) {
			string x = '(' + System.Math.Round(troop.transform.position.x, 1).ToString() + ", " + troop.transform.position.y + ", " ;
			if (targetstring.Contains (x)) {
				// Reverses setTargets, returning units on target tiles to Selected.
				troop.State = stateSelected;
			}
		}
	}
	/// <summary>
	/// Later name checks override earlier ones. A name matching none of them keeps the previous
	/// terraindefbonus.
	/// </summary>
	public void setterraineffects(){
		//see the terrain that the unit is on
		RaycastHit2D terrainlinecast = Physics2D.Linecast (transform.position, transform.position + new Vector3 (0.1f, 0, 0), 1 << LayerMask.NameToLayer ("Terrain") | 1 << LayerMask.NameToLayer ("Obstruction"), -2.0f, 2.0f);
		if (terrainlinecast.collider != null) {
			Debug.Log ("shit i hit: " + terrainlinecast.collider.gameObject.name);
			if (terrainlinecast.collider.gameObject.name.Contains ("lightforrest")) {
				terraindefbonus = 0.5f;
			}
			if (terrainlinecast.collider.gameObject.name.Contains ("field") || terrainlinecast.collider.gameObject.name.Contains ("slop") || terrainlinecast.collider.gameObject.name.Contains ("raised")) {
				terraindefbonus = 0.0f;
			}
			if (terrainlinecast.collider.gameObject.name.Contains ("farmhouse")) {
				terraindefbonus = 0.8f;
			}

			// Taken from the terrain's z. At z = -0.1 the exponent is 1, giving defence 0.5 (the
			// unit takes half damage) and offence 2. At z = 0 both are 1, and defence is then
			// changed to 0 so damage is not cancelled.
			elevationdefbonus = Mathf.Pow (0.5f, terrainlinecast.collider.gameObject.transform.position.z * -10);
			elevationofnbonus = Mathf.Pow (2f, terrainlinecast.collider.gameObject.transform.position.z * -10);
			if (elevationdefbonus == 1f) {
				elevationdefbonus = 0;
			}
			if (elevationofnbonus == 0f) {
				elevationofnbonus = 1f;
			}
		}
	}
	/// <summary>
	/// Writes the message to every Map in the scene. An empty string is used to clear it.
	/// </summary>
	public void SetGUIMessage(string message){
		var maps =  FindObjectsOfType (typeof(Map));
		foreach (Map map in maps) {
			map.GUIMessage = message;
		}
	}
}
