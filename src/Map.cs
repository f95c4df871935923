/*
 * Runs a hex-grid battle game on one component: a menu drawn with Unity's immediate-mode GUI, a
 * board built from a comma-separated text map, and turns played against a scripted opponent or a
 * second player on the same device. A start button calls GenerateMap, sets playerside and switches
 * GUIControls, which decides what OnGUI draws and handles from then on. Ending a turn runs
 * VPCounts, refreshes that side's troops, tests for victory or defeat and, against the computer,
 * starts the AI coroutine. AI picks a target for opposing units in turn with getunitatposition,
 * moves them with AIMovement and fights with AIcombat, which calls checkMorale; these share
 * playerside, the coordinate strings and the position lists. playerhasaccess blocks the end-turn
 * button while the AI runs or once the game is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;	

/// <summary>
/// Holds the whole game state. The GameObject it sits on needs a LineRenderer, because AIcombatline
/// calls methods on the result of GetComponent&lt;LineRenderer&gt;(), and GetComponent returns null
/// when no such component is attached.
/// </summary>
public class Map : MonoBehaviour {

	public Vector3 menu1pos = new Vector3(-19.0f,-57.5f,-10.0f);
	public Vector3 menu2pos = new Vector3(-17.7f,-43.3f,-10.0f);
	public Vector3 menu3pos = new Vector3(-21.5f,-23.4f,-10.0f);
	/// <summary>
	/// Camera position applied by all three start buttons, together with orthographic size 4. The
	/// grid starts at the world origin and grows toward +x and −y, so this point lies inside it.
	/// </summary>
	public Vector3 startgamepos = new Vector3(5.0f,-9.0f,-10.0f);

	public Camera maincam;

	/// <summary>
	/// The layout that GenerateMap parses. Each line is a grid row, each comma-separated cell is a
	/// column, and every cell is matched by substring.
	/// </summary>
	public TextAsset Maptext;
	public TextAsset MapHougoumonttext;
	public TextAsset MapQuatreBrastext;
	public TextAsset MapLignytext;
	public TextAsset MapLaHayeSaintetext;
	public TextAsset MapPlancenoittext;
	public TextAsset MapNeysChargetext;
	public TextAsset MapOldGuardAttacktext;
	public TextAsset Mapdevtext;

	public TextAsset Abouttext;
	public TextAsset AboutINFtext;
	public TextAsset AboutCAVtext;
	public TextAsset AboutARTLtext;

	/// <summary>
	/// Gates the single-player End Turn button. AI() clears it while it runs and sets it again when
	/// it finishes, and GameOver clears it on every pass once a result exists.
	/// </summary>
	public bool playerhasaccess = true;
	/// <summary>
	/// Holds "France" or "AngloAllies". In single-player it names the human side; in two-player
	/// mode it names the side whose turn it is. Every Side comparison in the AI and the win checks
	/// reads it.
	/// </summary>
	public string playerside;
	public string playerTroopCoordinates = string.Empty;

	public GameObject field, lightforrest, mud, britishartillery, britishline, britishlight, britishrifle,
	britishscotsgreys, britishlightdragoons, britishhighlander, frenchartillery, frenchguardgrenadier,frenchline,
	frenchlight, frenchcurassier, frenchlancer, frenchhussar, frenchguardchassuer, prussianartillery, prussianline,
	prussianlandwehr, prussianrifle, prussiandeathsheadhussar, prussianuhlan, prussianroyalguard, victorypoint,
	farmhouse, road1, road2, road3, road12, road13, road21, road31, road32, road23, slope, height;

	/// <summary>
	/// getunitatposition appends to this list on every call and never clears it; AI() clears it
	/// after each AI unit, so the nearest-target search only sees positions gathered for that unit.
	/// </summary>
	private List<Vector3> playerTrooppositions = new List<Vector3>();
	/// <summary>
	/// Rebuilt for each infantry unit in AI() from the victory points the player holds.
	/// </summary>
	private List<Vector3> playerVPpositions = new List<Vector3>();
	
	/// <summary>
	/// Concatenated Vector3.ToString() text of troop positions, read only through string.Contains
	/// in AIcombat and checkMorale. AI() empties both strings at the start of its turn, and
	/// getunitatposition keeps appending for each AI unit, so they grow over the turn.
	/// </summary>
	private string playerCoordinates = string.Empty;
	private string troopCoordinates = string.Empty;
	/// <summary>
	/// Selects which OnGUI branch runs: "Menu" at start, "InGame" against the AI, "InGame2Player"
	/// for two players sharing the device. Only the start buttons change it.
	/// </summary>
	private string GUIControls = "Menu";
		
	/// <summary>
	/// Indexed [column j, row k] by GenerateMap. A map text with 100 or more cells in a row, or 100
	/// or more lines, indexes past the array and throws.
	/// </summary>
	public GameObject[,] hexgrid = new GameObject[100,100];

	/// <summary>
	/// Empty while play continues, then "Victory" or "Defeat" from playerside's point of view;
	/// OnGUI calls GameOver on every pass once it holds either value.
	/// </summary>
	public string GUIEndGame = string.Empty;
	public string GUIInformation = string.Empty;
		
	/// <summary>
	/// Starts at 1 and rises once per single-player turn, or once per full round in two-player
	/// mode; VPCounts decides the game once it reaches 8.
	/// </summary>
	public int turnnumber = 1;

	public string maptoload = "dev test";

	public float rand;

	private bool GUIAbout = false; //shows the about GUI screen.  
	private bool GUIAboutINF = false; //shows the about INF GUI screen.  
	private bool GUIAboutCAV = false; //shows the about CAV GUI screen.  
	private bool GUIAboutARTL = false; //shows the about ARTL GUI screen.  
	public string GUIMessage = string.Empty;
	
	public Texture FranceFlag, BritainFlag, PrussiaFlag;
	private bool InGameMenuButton = false;
	/// <summary>
	/// Recounted from scratch by VPCounts. AI() reads the AI side's count from the last call, which
	/// reflects the board when the player ended the turn.
	/// </summary>
	public int FranceVPCount = 0;
	public int AngloAlliesVPCount = 0;

	/// <summary>
	/// These styles are reconfigured inside OnGUI on every pass, so their font sizes follow the
	/// current Screen.width.
	/// </summary>
	GUIStyle MessageStyle = new GUIStyle();
	GUIStyle MenuStyle = new GUIStyle();
	GUIStyle MenuStylePlay = new GUIStyle();
	GUIStyle InGameStyle = new GUIStyle();

	public Texture btnPlayFrance, btnPlayAngloAlies, btnEndTurn, btnInGameMenu, btnInGameZoomIn, btnInGameZoomOut, btnQuittoMain,
	btn2Players, btnFranceTurn, btnAngloAllyTurn;

	/// <summary>
	/// Forces landscape orientation and parks the camera at the menu position; the board is not
	/// built until a start button is pressed.
	/// </summary>
	void Start () {
		Screen.orientation = ScreenOrientation.Landscape;
		maincam.transform.position = menu2pos;
	}

	/// <summary>
	/// Builds the board by instantiating one terrain prefab per cell, then any unit and victory
	/// point named in the same cell, and finally culls pieces outside the playable area.
	/// </summary>
	void GenerateMap() {
	
		// Splits on '\n' only. With Windows line endings the '\r' stays at the end of each row's
		// last cell, and the substring tests below still match.
		string[] Mapsplit = Maptext.text.Split('\n');
		int j = 0;
		int k = 0;
		// The half-hex vertical shift for odd columns.
		float modify = 0;

		Debug.Log("Maptext " + MapHougoumonttext.text);

		foreach (string map in Mapsplit) {
		
			Debug.Log(map);
		
			// Split never yields null entries, so every line, including a blank one, becomes a
			// row. A blank line yields one field hex at column 0 and still advances k.
			if (map != null) {
			
				string[] row = map.Split(',');
			
				j = 0;
				
				foreach (string id in row) {
				
					// Offset-column layout: x = j × 0.8660254 (√3/2) and y = −(k − modify), so odd
					// columns sit half a hex higher. For example, j = 2, k = 2 gives (1.732, −2)
					// and j = 3, k = 2 gives (2.598, −1.5). These centres are exactly 1 unit
					// apart, matching the unit steps getdirection returns.
					if (j % 2 == 0) {
						modify = 0f;
					}
					else {
						modify = 0.5f;
					}


					// Terrain is picked by the first matching substring in this chain, so order
					// matters where codes overlap, and a cell matching none becomes field. Unit
					// and victory-point codes are tested separately below, so one cell can hold
					// terrain, a unit and a victory point.
					if (id.Contains("litefrst")) {
					
						GameObject obj = (GameObject)Instantiate(lightforrest);
						// The reset to the origin makes the next line's offsets absolute, so the
						// tile ends at (j × √3/2, −(k − modify), 0).
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("mud")) {
						
						GameObject obj = (GameObject)Instantiate(mud);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("farmhaus")) {
						
						GameObject obj = (GameObject)Instantiate(farmhouse);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("road1000")) {
						
						GameObject obj = (GameObject)Instantiate(road1);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("road2000")) {
						
						GameObject obj = (GameObject)Instantiate(road2);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("road3000")) {
						
						GameObject obj = (GameObject)Instantiate(road3);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("road1200")) {
						
						GameObject obj = (GameObject)Instantiate(road12);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("road1300")) {
						
						GameObject obj = (GameObject)Instantiate(road13);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("road2100")) {
						
						GameObject obj = (GameObject)Instantiate(road21);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("road3100")) {
						
						GameObject obj = (GameObject)Instantiate(road31);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("road3200")) {
						
						GameObject obj = (GameObject)Instantiate(road32);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("road2300")) {
						
						GameObject obj = (GameObject)Instantiate(road23);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("slop")) {
						
						GameObject obj = (GameObject)Instantiate(slope);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						// The character at index 4 is a single digit giving depth z = digit / −10.
						// The three characters from index 5 give a rotation in degrees around z,
						// so "slop2090" sits at z = −0.2 and is turned 90°. A cell shorter than 8
						// characters, or with non-numeric text there, makes Substring or ToDecimal
						// throw and stops the build.
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, (float)System.Convert.ToDecimal(id.Substring(4,1))/-10);
						obj.transform.Rotate(0,0,(float)System.Convert.ToDecimal(id.Substring(5,3)));
						hexgrid[j, k] = obj;
						
					}
					else if (id.Contains("raised")) {
						
						GameObject obj = (GameObject)Instantiate(height);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						// The digit at index 6 sets z = digit / −10, so "raised3" sits at z =
						// −0.3; no rotation is applied.
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, (float)System.Convert.ToDecimal(id.Substring(6,1))/-10);
						hexgrid[j, k] = obj;
						
					}
					else {
						
						GameObject obj = (GameObject)Instantiate(field);
						obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						obj.transform.position = new Vector3(obj.transform.position.x+j*0.8660254f, (obj.transform.position.y+k-modify)*-1.0f, 0.0f);
						hexgrid[j, k] = obj;
						
					}

					// Unit checks are independent ifs, so a cell containing two unit codes spawns
					// two units on the same hex. Each unit sits 1 unit nearer the camera than its
					// tile.
					if (id.Contains("frenartl")) {
				
						GameObject obj = (GameObject)Instantiate(frenchartillery);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("frenggrn")) {
				
						GameObject obj = (GameObject)Instantiate(frenchguardgrenadier);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("frenline")) {
				
						GameObject obj = (GameObject)Instantiate(frenchline);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("frenlght")) {
				
						GameObject obj = (GameObject)Instantiate(frenchlight);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("frencrsr")) {
				
						GameObject obj = (GameObject)Instantiate(frenchcurassier);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("frenlncr")) {
				
						GameObject obj = (GameObject)Instantiate(frenchlancer);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("frenhssr")) {
				
						GameObject obj = (GameObject)Instantiate(frenchhussar);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("frengchr")) {
				
						GameObject obj = (GameObject)Instantiate(frenchguardchassuer);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("britartl")) {
				
						GameObject obj = (GameObject)Instantiate(britishartillery);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("britline")) {
				
						GameObject obj = (GameObject)Instantiate(britishline);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("britlght")) {
				
						GameObject obj = (GameObject)Instantiate(britishlight);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("britrifl")) {
				
						GameObject obj = (GameObject)Instantiate(britishrifle);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("britsgry")) {
				
						GameObject obj = (GameObject)Instantiate(britishscotsgreys);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("britldgn")) {
				
						GameObject obj = (GameObject)Instantiate(britishlightdragoons);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("brithldr")) {
				
						GameObject obj = (GameObject)Instantiate(britishhighlander);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("prsnartl")) {
				
						GameObject obj = (GameObject)Instantiate(prussianartillery);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("prsnline")) {
				
						GameObject obj = (GameObject)Instantiate(prussianline);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("prsnldwr")) {
				
						GameObject obj = (GameObject)Instantiate(prussianlandwehr);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("prsnrifl")) {
				
						GameObject obj = (GameObject)Instantiate(prussianrifle);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("prsndhhr")) {
				
						GameObject obj = (GameObject)Instantiate(prussiandeathsheadhussar);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("prsnuhln")) {
				
						GameObject obj = (GameObject)Instantiate(prussianuhlan);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					if (id.Contains("prsnrygd")) {
				
						GameObject obj = (GameObject)Instantiate(prussianroyalguard);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -1.0f);
						
					}
					// "vp" is matched anywhere in the cell. The marker is placed at z offset −0.5,
					// between the tile and any unit.
					if (id.Contains("vp")) {

						GameObject obj = (GameObject)Instantiate(victorypoint);
						obj.transform.position = hexgrid[j, k].transform.position + new Vector3(0.0f, 0.0f, -0.5f);
						
					}
					// j also counts empty cells, so column positions follow comma positions
					// exactly.
					j++;
				}

				k++;
			}
		}

		// Troops outside x ∈ [−0.75, 11.75] or y ∈ [−14.25, 0.75] are destroyed. At 0.866 per
		// column this keeps columns 0 to 13 and rows 0 to 14. Destroy only takes effect at the end
		// of the frame, so setterraineffects still runs for a culled troop.
		foreach (Troops troop in FindObjectsOfType(typeof(Troops))) {
		
			if (troop.transform.position.y < -14.25 || troop.transform.position.y > 0.75 || troop.transform.position.x < -0.75 || troop.transform.position.x > 11.75)
				Destroy(troop.gameObject);
		
			troop.setterraineffects();
		
		}
		
		// Victory points left of x = −2 are removed. Grid-spawned markers start at x ≥ 0, so this
		// only removes victory points placed elsewhere in the scene.
		foreach (VictoryPoint VP in FindObjectsOfType(typeof(VictoryPoint))) {
			
			if (VP.transform.position.x < -2.0)
				Destroy(VP.gameObject);
			
		}

	}

	/// <summary>
	/// The about buttons call this before setting their own flag, so at most one about panel is
	/// open.
	/// </summary>
	void hideAbouttexts() {
		
		GUIAbout = false;
		GUIAboutINF = false;
		GUIAboutCAV = false;
		GUIAboutARTL = false;

	}

	/// <summary>
	/// IMGUI calls this several times per frame, once per event. GUI.Button returns true only
	/// during the event that completes a click, so click handlers run once per click while the
	/// drawing code repeats on every pass.
	/// </summary>
	void OnGUI(){

		if (GUIControls == "Menu") {
		
			// Make a background box
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);

			// Integer division by screen width: a 1920-pixel-wide screen gives font size 50.
			MenuStyle.fontSize = Screen.width/38;
			MenuStyle.fontStyle = FontStyle.Bold;
			MenuStyle.normal.textColor = Color.white;
			MenuStyle.border = new RectOffset(2, 2, 2, 2);

			MenuStylePlay.fontSize = Screen.width/34;
			MenuStylePlay.fontStyle = FontStyle.Bold;
			MenuStylePlay.normal.textColor = Color.green;
		
			//shows der About-Button	
			if(GUI.Button(new Rect(20, Screen.height - 50,50,40), "About",MenuStyle)) {	
				// Each about button toggles. Clicking the open panel's button closes everything;
				// clicking another button closes the open panel and opens its own.
				if (GUIAbout) hideAbouttexts();
				else {
					hideAbouttexts();
					GUIAbout = true;
				}
			}
		
			//shows der About-Button	
			if(GUI.Button(new Rect(Screen.width/4, Screen.height - 50,40,40), "INF",MenuStyle)) {	
				if (GUIAboutINF) hideAbouttexts();
				else {
					hideAbouttexts();
					GUIAboutINF = true;
				}
			}
		
			//shows der About-Button	
			if(GUI.Button(new Rect(Screen.width/2, Screen.height - 50,40,40), "CAV",MenuStyle)) {	
				if (GUIAboutCAV) hideAbouttexts();
				else {
					hideAbouttexts();
					GUIAboutCAV = true;
				}
			}
		
			//shows der About-Button	
			if(GUI.Button(new Rect((3*(Screen.width/4)), Screen.height - 50,40,40), "ARTL",MenuStyle)) {	
				if (!GUIAboutARTL) {
					hideAbouttexts();
					GUIAboutARTL = true;
				}
				else hideAbouttexts();
			}
			
			// The start buttons and the map label only show while no about panel is open.
			if (GUIAbout == false && GUIAboutINF == false && GUIAboutCAV == false && GUIAboutARTL == false) {
				
					//shows der Play-Button	
					if(GUI.Button(new Rect((Screen.width/3), 20+3*(Screen.height/8),2*(Screen.width/9),Screen.height/10), btnPlayFrance)) {	
			
						// The board is built first, then the side and camera are set. GUIControls
						// is switched last, and the in-game checks further down in this same OnGUI
						// call already read the new value.
						GenerateMap();

						playerside = "France";
						
						hideAbouttexts();
						
						maincam.transform.position = startgamepos;
						maincam.orthographicSize = 4.0f;
						GUIControls = "InGame";
					}

					if(GUI.Button(new Rect((5*(Screen.width/9)), 20+3*(Screen.height/8),2*(Screen.width/9),Screen.height/10), btnPlayAngloAlies)) {	
			
						GenerateMap();
				
						playerside = "AngloAllies";

						hideAbouttexts();
						maincam.transform.position = startgamepos;
						maincam.orthographicSize = 4.0f;
						GUIControls = "InGame";
					}

					if(GUI.Button(new Rect((7*(Screen.width/9)), 20+3*(Screen.height/8),2*(Screen.width/9),Screen.height/10), btn2Players)) {	
			
						GenerateMap();
				
						// Two-player mode starts with AngloAllies to move, and the in-game branch
						// then alternates playerside between the two sides.
						playerside = "AngloAllies";
						
						hideAbouttexts();
						maincam.transform.position = startgamepos;
						maincam.orthographicSize = 4.0f;
						GUIControls = "InGame2Player";
					}
					
				GUI.Label(new Rect((Screen.width/3), 20+Screen.height/4, 400, 20), "Map to Play (select from below): " + maptoload, MenuStyle);
			}
			
		}
	
		// The about panels are drawn outside the Menu check, but only menu buttons set their flags
		// and every start button clears them.
		if (GUIAbout) {
			
			// Make a background box
			GUI.Box(new Rect(20f, 20f, (7*(Screen.width/8)), (7*(Screen.height/8))), string.Empty);	
			
			GUI.Label(new Rect(20f, 20f, (7*(Screen.width/8)), (7*(Screen.height/8))), Abouttext.text);
		}
		
		if (GUIAboutINF) {
			
			// Make a background box
			GUI.Box(new Rect(20f, 20f, (7*(Screen.width/8)), (7*(Screen.height/8))), string.Empty);	
			
			GUI.Label(new Rect(20f, 20f, (7*(Screen.width/8)), (7*(Screen.height/8))), AboutINFtext.text);
				
		}
		
		if (GUIAboutCAV) {
			
			// Make a background box
			GUI.Box(new Rect(20f, 20f, (7*(Screen.width/8)), (7*(Screen.height/8))), string.Empty);	
			
			GUI.Label(new Rect(20f, 20f, (7*(Screen.width/8)), (7*(Screen.height/8))), AboutCAVtext.text);
				
		}
		
		if (GUIAboutARTL) {
			
			// Make a background box
			GUI.Box(new Rect(20f, 20f, (7*(Screen.width/8)), (7*(Screen.height/8))), string.Empty);	
			
			GUI.Label(new Rect(20f, 20f, (7*(Screen.width/8)), (7*(Screen.height/8))), AboutARTLtext.text);
				
		}

		if (GUIControls == "InGame") {

			InGameStyle.fontSize = Screen.width/48;
			InGameStyle.normal.textColor = Color.white;

			GUI.Box(new Rect(10,10,Screen.width/5, Screen.height/2), string.Empty);
			// The turn label assumes eight turns, matching the turnnumber >= 8 check in VPCounts.
			GUI.Label(new Rect(20, 60,Screen.width/7,Screen.height/12), "TURN: " + turnnumber.ToString() + " of 8", InGameStyle);
			GUI.Label(new Rect(20, 80,120, 210), playerside + " " + GUIInformation, InGameStyle);

			// Toggles whether the quit button is shown; that button loads scene index 0.
			if(GUI.Button(new Rect(Screen.width - Screen.width/8,0,Screen.width/8,Screen.height/8), btnInGameMenu)) {
				
				InGameMenuButton = !InGameMenuButton;
				
			}

			if (InGameMenuButton && GUI.Button(new Rect((Screen.width-150), (2*(Screen.height/10)),(Screen.width/5),(Screen.height/10)), btnQuittoMain)) {

					Application.LoadLevel(0);

			}
			
			MessageStyle.normal.textColor = Color.red;
			MessageStyle.fontSize = Screen.width/38;
			MessageStyle.fontStyle = FontStyle.Bold;
			
			GUI.Label(new Rect((Screen.width/2), 20, 100, 20), GUIMessage, MessageStyle);
		
			object[] objsTroops = FindObjectsOfType(typeof(Troops));
		
			// The button is drawn first and playerhasaccess is tested after it, so the button
			// stays visible during the AI turn and after game over, but clicks then do nothing.
			if(GUI.Button(new Rect(20,20, Screen.width/6,Screen.height/15), btnEndTurn) && playerhasaccess) {
					
				GUIMessage = "AI Player is moving";
				
				// VPCounts runs before turnnumber is increased, so its end-of-game check fires
				// when the player ends turn 8.
				VPCounts();
				
				//transfer movement value TESTER
				int destroyedtroopcounter = 0;
				
				// Refreshes the player's troops for the next turn. The counter ends up holding the
				// number of the player's surviving troops.
				foreach (Troops objTroop in objsTroops) {
						
					if (objTroop.Side == playerside) {
					
						objTroop.MovementValue = objTroop.StartMoveValue;
						objTroop.musketcharge = true;
						destroyedtroopcounter = destroyedtroopcounter + 1;
						
					}
						
				}
					
				// No player troops means Defeat. If every remaining troop is the player's, the
				// difference is zero and the result is Victory. With no troops at all both tests
				// pass and Victory, set second, wins. Either test can also overwrite a result
				// VPCounts just set.
				if (destroyedtroopcounter == 0) 
					GUIEndGame = "Defeat";
					
				if (objsTroops.Length - destroyedtroopcounter == 0)
					GUIEndGame = "Victory";

				// Clears selections and leftover tiles before the AI moves.
				deselectanddestroyactiontiles();
					
				turnnumber = turnnumber + 1;

				// The AI only runs while no result is set. AI() is a coroutine, so it spreads
				// across frames with one-second waits while OnGUI keeps drawing.
				if (GUIEndGame != "Defeat" && GUIEndGame != "Victory")
					StartCoroutine(AI());

			}

			// Zoom steps of 1 keep the orthographic size between 2 and 5: from the starting 4, two
			// zoom-ins reach 2 and one zoom-out reaches 5.
			if(GUI.Button(new Rect(10, 6*Screen.height/10,(Screen.width/15),(Screen.height/15)), btnInGameZoomIn)) {
				
				if (Camera.main.orthographicSize > 2.0f)
					Camera.main.orthographicSize = Camera.main.orthographicSize - 1.0f;
				
			}
			
			if(GUI.Button(new Rect(10, 7*Screen.height/10,(Screen.width/15),(Screen.height/15)), btnInGameZoomOut)) {
				
				if (Camera.main.orthographicSize < 5.0f)
					Camera.main.orthographicSize = Camera.main.orthographicSize + 1.0f;
				
			}			
		
			// GameOver draws widgets, so it must run inside OnGUI; it is called on every pass once
			// a result exists.
			if (GUIEndGame == "Defeat" || GUIEndGame == "Victory")
				GameOver();
		}
		
		
		
		if (GUIControls == "InGame2Player") {

			InGameStyle.fontSize = Screen.width/48;
			InGameStyle.normal.textColor = Color.white;
			
			GUI.Box(new Rect(10,10,Screen.width/5, Screen.height/2), string.Empty);
			GUI.Label(new Rect(20, 60,Screen.width/7,Screen.height/12), "TURN: " + turnnumber.ToString() + " of 8", InGameStyle);
			GUI.Label(new Rect(20, 80,120, 210), playerside + " " + GUIInformation, InGameStyle);
			
			if(GUI.Button(new Rect(Screen.width - Screen.width/8,0,Screen.width/8,Screen.height/8), btnInGameMenu)) {
				
				InGameMenuButton = !InGameMenuButton;
				
			}

			if (InGameMenuButton && GUI.Button(new Rect((Screen.width-150), (2*(Screen.height/10)),(Screen.width/5),(Screen.height/10)), btnQuittoMain)) {
				
				Application.LoadLevel(0);
				
			}
			
			MessageStyle.normal.textColor = Color.red;
			MessageStyle.fontSize = Screen.width/44;
			
			GUI.Label(new Rect((Screen.width/2), 20, 100, 20), GUIMessage, MessageStyle);
		
			object[] objsTroops = FindObjectsOfType(typeof(Troops));
			int destroyedtroopcounter = 0;
			
			// Two-player turn order: AngloAllies move first, and their button hands over to France
			// without advancing the turn. France's button runs VPCounts, advances turnnumber and
			// hands back, so one turn number covers both sides' moves. The France check below
			// reads playerside after this block may already have changed it.
			if (playerside == "AngloAllies") {
			
				// Mirrors the single-player end turn: the current side's troops are refreshed and
				// counted, and the turn passes only if no result was set.
				if(GUI.Button(new Rect(20,20, Screen.width/6,Screen.height/15), btnFranceTurn)) {
					
					//transfer movement value TESTER
					foreach (Troops objTroop in objsTroops) {
						
						if (objTroop.Side == playerside) {
							
							objTroop.MovementValue = objTroop.StartMoveValue;
							objTroop.musketcharge = true;
							destroyedtroopcounter = destroyedtroopcounter + 1;
							
						}
						
					}
					
					if (destroyedtroopcounter == 0)
						GUIEndGame = "Defeat";
					
					if (objsTroops.Length - destroyedtroopcounter == 0)
						GUIEndGame = "Victory";

					deselectanddestroyactiontiles();
					
					if (GUIEndGame != "Defeat" && GUIEndGame != "Victory")
						playerside = "France";
					
				}
				
			}
			
			if (playerside == "France") {
			
				if(GUI.Button(new Rect(20,20, Screen.width/6,Screen.height/15), btnAngloAllyTurn)) {
					
					// VPCounts is called only at the end of France's half, and its final
					// comparison uses playerside, which is "France" at this point.
					VPCounts();
					
					//transfer movement value TESTER
					foreach (Troops objTroop in objsTroops) {
						
						if (objTroop.Side == playerside) {
							
							objTroop.MovementValue = objTroop.StartMoveValue;
							objTroop.musketcharge = true;
							destroyedtroopcounter = destroyedtroopcounter + 1;
							
						}
						
					}
					
					if (destroyedtroopcounter == 0)
						GUIEndGame = "Defeat";
					
					if (objsTroops.Length - destroyedtroopcounter == 0)
						GUIEndGame = "Victory";	

					deselectanddestroyactiontiles();
					
					turnnumber = turnnumber + 1;
					
					if (GUIEndGame != "Defeat" && GUIEndGame != "Victory")
						playerside = "AngloAllies";
					
				}
				
			}
			
			if(GUI.Button(new Rect(10, 6*Screen.height/10,(Screen.width/15),(Screen.height/15)), btnInGameZoomIn)) {
				
				if (Camera.main.orthographicSize > 2.0f)
					Camera.main.orthographicSize = Camera.main.orthographicSize - 1.0f;
				
			}
			
			if(GUI.Button(new Rect(10, 7*Screen.height/10,(Screen.width/15),(Screen.height/15)), btnInGameZoomOut)) {
				
				if (Camera.main.orthographicSize < 5.0f)
					Camera.main.orthographicSize = Camera.main.orthographicSize + 1.0f;
				
			}			
		
			if (GUIEndGame == "Defeat" || GUIEndGame == "Victory")
				GameOver();
		}
	}
	
	/// <summary>
	/// Recounts victory points by their Side, ignoring any other side value. From turn 8 on it
	/// decides the game for playerside, who needs strictly more points, so a 3–3 tie is a Defeat.
	/// </summary>
	void VPCounts() {

		FranceVPCount = 0;	
		AngloAlliesVPCount = 0;
		
		object[] objsVictoryPoints = FindObjectsOfType(typeof(VictoryPoint));

		foreach (VictoryPoint objVictoryPoint in objsVictoryPoints) {
		
			if (objVictoryPoint.Side == "France")
				FranceVPCount++;
		
			if (objVictoryPoint.Side == "AngloAllies")
				AngloAlliesVPCount++;
		}

		if (turnnumber >= 8) {
			if (playerside == "France") {
				if (FranceVPCount > AngloAlliesVPCount) GUIEndGame = "Victory"; else GUIEndGame = "Defeat";
			}
			if (playerside == "AngloAllies") {
				if (AngloAlliesVPCount > FranceVPCount) GUIEndGame = "Victory"; else GUIEndGame = "Defeat";
			}
		}
	}

	/// <summary>
	/// Draws a result box at fixed pixel coordinates, which do not scale with screen size; the two
	/// flags are chosen from playerside and the result.
	/// </summary>
	void GameOver() {
		
		GUI.Box(new Rect(190,100,350,120), string.Empty);
		
		Texture flag,enemyflag;
		if (playerside == "France") {
			if (GUIEndGame == "Victory") {
				flag = FranceFlag;
				enemyflag = FranceFlag;
			}
			else {
				flag = BritainFlag;
				enemyflag = PrussiaFlag;
			}
		}
		else {
			if (GUIEndGame == "Victory") {
				flag = BritainFlag;
				enemyflag = PrussiaFlag;
			}
			else {
				flag = FranceFlag;
				enemyflag = FranceFlag;
			}
		}
		
		GUI.DrawTexture(new Rect(195,105,30,20), flag);
		GUI.DrawTexture(new Rect(505,105,30,20), enemyflag);
		
		
		// The result word is shown only in single-player. In two-player mode "Victory" or "Defeat"
		// is computed for whichever side ended the turn.
		if (GUIControls != "InGame2Player") GUI.Label(new Rect(365,120,50,50), GUIEndGame, MessageStyle);
		if(GUI.Button(new Rect(200, 150, 100, 50), btnQuittoMain)) {

			Application.LoadLevel(0);
					
		}

		playerhasaccess = false;
		
		GUIInformation = "Game Over";
		
	}
	
	/// <summary>
	/// Plays the computer side's turn. It blocks player input, then waits a second before each
	/// non-player troop so moves are visible. Each troop picks a target, moves, fights, and has its
	/// movement and musket charge restored. The coordinate strings are reset here and grow across
	/// the whole turn.
	/// </summary>
	IEnumerator AI() {

		playerhasaccess = false;
		yield return new WaitForSeconds(1);
		
		troopCoordinates = string.Empty;
		playerCoordinates = string.Empty;
		Vector3 AIObjective = new Vector3(0.0f,0.0f,0.0f);
		GUIMessage = "AI Player is moving";
		
		object[] objsAllTroops = FindObjectsOfType(typeof(Troops));

		foreach (Troops objAIPlayerTroop in objsAllTroops) {
		
			if (objAIPlayerTroop.Side != playerside) {

				yield return new WaitForSeconds(1);

				// Finds the nearest player troop to this unit. If none is found, the break ends
				// the turn for all remaining AI units, and the code after the loop still restores
				// access.
				Troops AItargetedunit = getunitatposition(objsAllTroops, objAIPlayerTroop);
				if (AItargetedunit == null) break;
				
				object[] objsVictoryPoints = FindObjectsOfType(typeof(VictoryPoint));

				// The default infantry objective is an unoccupied victory point, tested with a
				// 0.1-long linecast on the Troops layer at the marker. When several are free, the
				// last one in FindObjectsOfType order is kept; non-infantry units never set it
				// here.
				foreach (VictoryPoint objVictoryPoint in objsVictoryPoints) {

					RaycastHit2D occupyingtroop = Physics2D.Linecast(objVictoryPoint.transform.position, objVictoryPoint.transform.position + new Vector3(0.1f, 0.0f, 0.0f),1 << LayerMask.NameToLayer("Troops"), -2.0f, 2.0f);
					if (occupyingtroop.collider == null && objAIPlayerTroop.type == "Infantry") {
						AIObjective = objVictoryPoint.transform.position;
					}
						
				}
						

				//Tactics
				if (objAIPlayerTroop.type == "Infantry") {
				
					bool cavwithin2 = false;
					bool openground = false;
					
					int AIVPCount;
					if (playerside == "France") AIVPCount = AngloAlliesVPCount; else AIVPCount = FranceVPCount;

					// When the AI holds fewer than two victory points (as of the last VPCounts),
					// infantry aims instead at the nearest point the player holds. If the player
					// holds none, the objective from the loop above stands.
					if (AIVPCount < 2) {
					
						float mindistancevp = Mathf.Infinity;

						object[] objsAllVPs = FindObjectsOfType(typeof(VictoryPoint));
						playerVPpositions.Clear();
						
						foreach (VictoryPoint objVP in objsAllVPs) {
						
							if (objVP.Side == playerside) {
								playerVPpositions.Add(objVP.transform.position);
							}
						}

						foreach (Vector3 coordinatevp in playerVPpositions) {
							
							float adistancevp = Vector3.Distance(coordinatevp, objAIPlayerTroop.transform.position);

							if (adistancevp < mindistancevp) {
							
								mindistancevp = adistancevp;
								AIObjective = coordinatevp;
							}
							
						}

						objAIPlayerTroop.squareformation = false;
						
						// Units already standing on a victory point stay put; the test compares x
						// and y exactly and ignores depth.
						bool vpatcurrentposition = getvpatposition(objAIPlayerTroop.transform.position);
						
						if (!vpatcurrentposition) {
							
						
							// Units whose GameObject name contains "Rifle" use the skirmish
							// routine; others assault toward the objective.
							if (objAIPlayerTroop.gameObject.name.Contains("Rifle")) {
							
								Debug.DrawLine(objAIPlayerTroop.transform.position, AItargetedunit.transform.position, Color.blue, 5); 
								AIMovement(objAIPlayerTroop, AIObjective, "Skirmish");
							}
							else {
							
								Debug.DrawLine(objAIPlayerTroop.transform.position, AItargetedunit.transform.position, Color.blue, 5); 
								AIMovement(objAIPlayerTroop, AIObjective, "Assault");
							}
						}
					}

					// After moving, infantry forms square only if player cavalry is within 2 units
					// (two hexes) and its own hex gives no terrain defence. Otherwise
					// squareformation keeps its value, which the branch above sets to false when
					// it runs.
					foreach (Troops objPlayerTroop in objsAllTroops) {
						
						if (objPlayerTroop.Side == playerside && objPlayerTroop.type == "Cavalry" && objPlayerTroop != null) {
							
							if (Vector3.Distance(objAIPlayerTroop.transform.position, objPlayerTroop.transform.position) <= 2.0f)
								cavwithin2 = true;
						}
					}
					
					objAIPlayerTroop.setterraineffects();
					
					if (objAIPlayerTroop.terraindefbonus == 0f) {
					
						openground = true;
					}
					
					if (cavwithin2 == true && openground == true) {
					
						objAIPlayerTroop.squareformation = true;
					}
				}


				//Cavalry
				if (objAIPlayerTroop.type == "Cavalry") {

					// Cavalry charges only targets closer than 6 units and otherwise holds
					// position; AIcombat below still runs for every AI unit, whatever its type.
					if (Vector3.Distance(objAIPlayerTroop.transform.position, AItargetedunit.transform.position) < 6) {
						
						AIMovement(objAIPlayerTroop, AItargetedunit.transform.position, "Assault");
					}
				}
						

				Debug.DrawRay(objAIPlayerTroop.transform.position, AItargetedunit.transform.position);
				// After combat, the unit's musket charge and movement are restored ahead of the
				// AI's next turn.
				AIcombat(objAIPlayerTroop, AItargetedunit);
				objAIPlayerTroop.musketcharge = true;
				objAIPlayerTroop.MovementValue = objAIPlayerTroop.StartMoveValue;
				
				// Empties the list that getunitatposition appended to for this unit.
				playerTrooppositions.Clear();

			}
		}
		
		playerhasaccess = true;
		GUIMessage = string.Empty;
		// Putting both ends at the origin collapses the combat line, so nothing stays drawn after
		// the AI turn.
		AIcombatline(new Vector3(0.0f,0.0f,0.0f), new Vector3(0.0f,0.0f,0.0f));

	}
	
	/// <summary>
	/// "Assault" builds the same movement tiles a selected troop would get, then jumps to the tile
	/// nearest the destination. "Skirmish" steps hex by hex with getdirection while movement points
	/// remain. Any other tactic string does nothing.
	/// </summary>
	void AIMovement(Troops pAIPlayerTroop, Vector3 pAIdestination, string tactic) {
		
		if (tactic == "Assault") {
		
			float distance, nearestObject = Mathf.Infinity;
			Vector3 coordinate = new Vector3(0.0f,0.0f,0.0f);
				
			// Runs MovementValue + 1 passes. Each pass first clears tiles tagged Respawn and
			// reselects the unit, then regrows the reachable tiles from its current position.
			for (int cyclecounter=0; cyclecounter <= pAIPlayerTroop.MovementValue; cyclecounter++) {

				deselectanddestroyactiontiles();
				
				pAIPlayerTroop.State = Troops.stateSelected;
					
				if (pAIPlayerTroop.MovementValue > 0) {
					
					pAIPlayerTroop.generatemovetiles(pAIPlayerTroop.transform.position,pAIPlayerTroop.MovementValue,0,1);
						
					// Expands the frontier by cost. At each tilecounter, only tiles still marked
					// revisit whose totalcost equals it grow new tiles, and they are then marked
					// done. The budget passed on is MovementValue − (2 × (ring − 1) + 1 + cost);
					// for MovementValue 6, ring 2 and cost 1 that is 6 − 4 = 2.
					for (int tilecounter = 1; tilecounter < pAIPlayerTroop.MovementValue; tilecounter++) {
						
						object[] movementTiles = FindObjectsOfType(typeof(MovementTile));
						
						List<MovementTile> tiles = new List<MovementTile>();
						
						foreach (MovementTile tile in movementTiles) {
							
							if (tile.revisit)
								tiles.Add(tile);
						}
						
						foreach (MovementTile tile in tiles)
							if (tile.totalcost == tilecounter) {
								pAIPlayerTroop.generatemovetiles(tile.transform.position,pAIPlayerTroop.MovementValue-(2*(tile.ring-1)+1+tile.cost),tile.ring,tile.cost);
								tile.revisit = false;
							}
						
						tiles.Clear();

					}
				}
				
				//set the selection tiles
				pAIPlayerTroop.makeselectborder();
					
				pAIPlayerTroop.setterraineffects();
				
			}

			// Picks the reachable tile nearest the destination. If no tile exists, coordinate
			// stays at the origin and the unit is placed at (0, 0, −1); a z of −1 keeps units in
			// front of the terrain, as in GenerateMap.
			object[] objsMovementTiles = FindObjectsOfType(typeof(MovementTile));

			foreach (MovementTile objMovementTiles in objsMovementTiles) {

				distance = Vector3.Distance(pAIdestination, objMovementTiles.transform.position);

				if (distance < nearestObject) {
					nearestObject = distance;
					coordinate = objMovementTiles.transform.position;
				}

			}
	
			pAIPlayerTroop.transform.position = new Vector3(coordinate.x, coordinate.y, -1.0f);
			deselectanddestroyactiontiles();

		}
		
		if (tactic == "Skirmish") { //if the terrain does not provide good cover move away
			
			// Skirmish moves only when cover is poor (terrain defence below 0.5) and
			// elevationofnbonus is above 1.
			if (pAIPlayerTroop.terraindefbonus < 0.50f && pAIPlayerTroop.elevationofnbonus > 1.0f) {
				
				// Each step costs movecost + 1 points, and a blocked or too costly hex sets
				// MovementValue to 0, so the loop always ends. For example, MovementValue 6 over
				// two field hexes goes 6 → 4 → 2, and the loop stops with 2 left because it needs
				// more than 2.
				while (pAIPlayerTroop.MovementValue - 2 > 0) {
					
					// getdirection returns the neighbouring hex step pointing away from its second
					// argument, so the unit steps away from pAIdestination.
					Vector3 direction = getdirection(pAIPlayerTroop.transform.position, pAIdestination);

					Vector3 squaretocheck = pAIPlayerTroop.transform.position + direction;

					// Two probes on the target hex, one for an occupying troop and one for terrain
					// or obstruction colliders; a move needs terrain and no troop.
					RaycastHit2D troopinsquare = Physics2D.Linecast(squaretocheck, squaretocheck + new Vector3(0.1f, 0.0f, 0.0f),1 << LayerMask.NameToLayer("Troops"), -2.0f, 2.0f);
					RaycastHit2D squaretomove = Physics2D.Linecast(squaretocheck, squaretocheck + new Vector3(0.1f, 0.0f, 0.0f),
					                                               (1 << LayerMask.NameToLayer("Terrain")) | (1 << LayerMask.NameToLayer("Obstruction")), -2.0f, 2.0f);

					Debug.DrawLine(squaretocheck, squaretocheck + new Vector3(0.1f, 0.0f, 0.0f), Color.green, 5);
									
					if (squaretomove.collider != null && troopinsquare.collider == null) {
						
						int movecost = 0; //setcost
						
						// Later tests override earlier ones, so a name matching several terms
						// takes the last cost. An unmatched name costs 0, and the step still costs
						// 1.
						if (squaretomove.collider.gameObject.name.Contains("field"))	movecost = 1;
						if (squaretomove.collider.gameObject.name.Contains("lightforrest")) movecost = 2;
						if (squaretomove.collider.gameObject.name.Contains("mud")) movecost = 3; //Note: this only deals with movement type cost valuses, impassable is taken care of already.
						if (squaretomove.collider.gameObject.name.Contains("farmhouse")) movecost = 2;
						if (squaretomove.collider.gameObject.name.Contains("road")) movecost = 0;
						if (squaretomove.collider.gameObject.name.Contains("slope")) movecost = 2;
						if (squaretomove.collider.gameObject.name.Contains("raised")) movecost = 1;
						
						
						if (pAIPlayerTroop.MovementValue >= movecost) {
							
							pAIPlayerTroop.transform.position = squaretocheck;
							pAIPlayerTroop.MovementValue = pAIPlayerTroop.MovementValue - movecost - 1;
						} else
							pAIPlayerTroop.MovementValue = 0;
					} else
						pAIPlayerTroop.MovementValue = 0;
					
				}
			}
		
		}

	}
	
	/// <summary>
	/// Returns the player troop nearest the given AI unit. Player positions are appended to
	/// playerTrooppositions and to both coordinate strings. The nearest position is then matched
	/// back to a troop by exact Vector3 equality, the last match winning. With no player troops the
	/// search compares against (0,0,0) and returns a troop only if one sits exactly there.
	/// </summary>
	Troops getunitatposition(object[] objsAllTroops, Troops objAIPlayerTroop) {
	
		float targetedunitdistance, targetedunitdistancemin = Mathf.Infinity;
		Vector3 targetedunit = new Vector3(0.0f,0.0f,0.0f);

		foreach (Troops objTroop in objsAllTroops) {
			
			// Unity's overloaded == treats destroyed objects as null, so units destroyed earlier
			// in this turn are skipped.
			if (objTroop != null && objTroop.Side == playerside) {
				
				playerTrooppositions.Add(objTroop.transform.position);
				playerCoordinates = playerCoordinates + objTroop.transform.position.ToString();
				
			}

			if (objTroop != null) troopCoordinates = troopCoordinates + objTroop.transform.position.ToString();
				
		}
		

		foreach (Vector3 playerpos in playerTrooppositions) {
			
			targetedunitdistance = Vector3.Distance(playerpos, objAIPlayerTroop.transform.position);

			if (targetedunitdistance < targetedunitdistancemin) {
				
				targetedunitdistancemin = targetedunitdistance;
				targetedunit = playerpos;
			}
		}

		Debug.Log("AITarget " + targetedunit);
		Debug.Log("AIDisttoTarget " + targetedunitdistancemin);
		
		object[] objsTroops = FindObjectsOfType(typeof(Troops));
		Troops objTargetedUnit = null;
		
		foreach (Troops objTroop in objsTroops) {
			
			if (objTroop.transform.position == targetedunit) {
				
				objTargetedUnit = objTroop;
			}
		}

		return objTargetedUnit;
	}
	
	/// <summary>
	/// Returns true when any victory point has exactly the same x and y as the position. The
	/// marker's own z replaces the position's z, so depth differences between units and markers do
	/// not matter.
	/// </summary>
	bool getvpatposition(Vector3 vpposition) {
	
		object[] objsVictoryPoints = FindObjectsOfType(typeof(VictoryPoint));

		foreach (VictoryPoint objVP in objsVictoryPoints) {
		
			if (objVP.transform.position == new Vector3(vpposition.x, vpposition.y, objVP.transform.position.z))
				return true;
		}
			
		return false;
	}
	
	/// <summary>
	/// xchange and ychange end up as the signed differences posmotion − against. Atan2(x, y)
	/// measures from +y toward +x, and the 180° shift sorts the result into six 60° sectors, each
	/// giving a unit hex step away from against. With against one unit to the right (dx = −1, dy =
	/// 0), Atan2 gives −90°, the shift gives 90°, and the step is (−√3/2, 0.5, 0). Angles from 150°
	/// to 180° match no range and keep the default (0, 1, 0).
	/// </summary>
	Vector3 getdirection(Vector3 posmotion, Vector3 against) {

		Vector3 direction = new Vector3(0.0f,1.0f,0.0f);
		float xchange, ychange;
		
		if (posmotion.x-against.x > 0.0f)
			xchange = Mathf.Abs(posmotion.x-against.x);
		else
			xchange = -1.0f * (Mathf.Abs(posmotion.x-against.x));
		
		if (posmotion.y-against.y > 0.0f)
			ychange = Mathf.Abs(posmotion.y-against.y);
		else
			ychange = -1.0f * (Mathf.Abs(posmotion.y-against.y));

		float angle = Mathf.Atan2(xchange,ychange) * 180.0f/Mathf.PI;

		if (angle > 0) angle = angle - 180; else angle = angle + 180;

		if (angle >= 30.0f && angle < 90.0f) direction = new Vector3(-Mathf.Sqrt(3.0f)/2,-0.5f,0); //N->SE
		if (angle >= -30.0f && angle < 30.0f) direction = new Vector3(0,-1.0f,0); // W-> E
		if (angle >= -90.0f && angle < -30.0f) direction = new Vector3(Mathf.Sqrt(3.0f)/2,-0.5f,0);// W->S
		if (angle >= -150 && angle < -90.0f) direction = new Vector3(Mathf.Sqrt(3.0f)/2,0.5f,0); // W->NW
		if (angle >= -180 && angle < -150.0f) direction = new Vector3(0,1.0f,0); // SW->NE
		if (angle >= 90.0f && angle < 150.0f) direction = new Vector3(-Mathf.Sqrt(3.0f)/2,0.5f,0); // SW->N
		
		return direction; 
					
	}

	/// <summary>
	/// Returns every troop to idle and collapses each troop's combat line onto its own position. It
	/// destroys movement, target and select tiles tagged "Respawn"; tiles with other tags survive.
	/// </summary>
	void deselectanddestroyactiontiles() {

		object[] objsAllTroops = FindObjectsOfType(typeof(Troops));
		foreach (Troops objTroop in objsAllTroops) {
			objTroop.State = Troops.stateIdle;
			objTroop.combatlineposA = objTroop.transform.position;
			objTroop.combatlineposB = objTroop.transform.position;
		}

		object[] objsMovementTiles = FindObjectsOfType(typeof(MovementTile));
		foreach (MovementTile objMovementTiles in objsMovementTiles) {
			
			if (objMovementTiles.tag == "Respawn") Destroy(objMovementTiles.gameObject);
			
		}
		
		
		object[] objsTargetTiles = FindObjectsOfType(typeof(TargetTile));
		foreach (TargetTile objTargetTiles in objsTargetTiles) {
			
			if (objTargetTiles.tag == "Respawn") Destroy(objTargetTiles.gameObject);
			
		}
		
		object[] objsSelectTiles = FindObjectsOfType(typeof(SelectTile));
		foreach (SelectTile objSelectTiles in objsSelectTiles) {
			
			if (objSelectTiles.tag == "Respawn") Destroy(objSelectTiles.gameObject);
			
		}
	}

	/// <summary>
	/// Draws one cyan segment 0.05 wide; passing the same point for both ends hides it.
	/// </summary>
	public void AIcombatline(Vector3 posA, Vector3 posB) {
		
		LineRenderer lineRenderer = GetComponent<LineRenderer>();
		
		lineRenderer.SetPosition(0, posA);
		lineRenderer.SetPosition(1, posB);
		
		
		lineRenderer.SetWidth(0.05f, 0.05f);
		lineRenderer.SetColors(Color.cyan, Color.cyan);
		
		return;
		
	}

	/// <summary>
	/// Resolves one AI unit against one player unit. Melee applies when they are closer than 1.25
	/// (adjacent hexes are 1 apart); otherwise the AI fires if it still has its musket charge. Both
	/// sides take damage in melee, only the player in ranged combat. Morale losses, rout checks and
	/// destruction of units whose strength or morale falls below 1 follow.
	/// </summary>
	public void AIcombat(Troops AITroop, Troops PlayerTroop) {
		float distance = Vector3.Distance(AITroop.transform.position, PlayerTroop.transform.position);
		float AIAttackFormulaHits;
		float PlayerAttackFormulaHits;
		
		// The roll comes from digits of Time.time's fractional part. Convert.ToInt32 rounds to
		// nearest, so the fraction can be negative. Time.time 5.25 gives ".2500000": the AI takes
		// characters 2–3, "50", and the player characters 4–5, "00". Time.time 5.75 rounds to 6
		// and gives "-.2500000", so the AI draws "25". Both draws read the same frame time, and
		// each lies in 0–99.
		string AIsCombatRandomString = (Time.time - System.Convert.ToInt32(Time.time)).ToString(".0000000");	//get the decimal and convert it to a string.  this number should be a random value between 0 and 1.
		AIsCombatRandomString = AIsCombatRandomString.Substring(2,2);	
		float AIsCombatRandom = float.Parse(AIsCombatRandomString);

		string PlayerCombatRandomString = (Time.time - System.Convert.ToInt32(Time.time)).ToString(".0000000");	
		PlayerCombatRandomString = PlayerCombatRandomString.Substring(4,2);	
		float PlayerCombatRandom = float.Parse(PlayerCombatRandomString);
		
		int AIstrengthbeforecombat = AITroop.StrengthValue;
		int Playerstrengthbeforecombat = PlayerTroop.StrengthValue;
		
		bool combattookplace = false;
		
		//Melee
		if (distance < 1.25) {
			Debug.Log("Melee");
			
			// Melee rolls are floored at 10, and a ready musket adds 10 and is spent, so a melee
			// roll lies in 10–109.
			if (AIsCombatRandom < 10.0f) AIsCombatRandom = 10.0f; 
			if (PlayerCombatRandom < 10.0f) PlayerCombatRandom = 10.0f;

			if (AITroop.musketcharge == true) {
				AIsCombatRandom = AIsCombatRandom + 10;
				AITroop.musketcharge = false;
			}
		
			if (PlayerTroop.musketcharge == true) {
				PlayerCombatRandom = PlayerCombatRandom + 10;
				PlayerTroop.musketcharge = false;
			}
			
			AIcombatline(AITroop.transform.position, PlayerTroop.transform.position);
			
			// Hits dealt = strength × morale × melee × roll / 3500 × attacker elevation bonus × (1
			// − defender terrain bonus) × (1 − defender elevation bonus). For example, 30 × 7 × 2
			// × 50 / 3500 = 6, and a 0.25 terrain defence leaves 4.5. PlayerAttackFormulaHits is
			// what the player unit deals to the AI unit.
			AIAttackFormulaHits = AITroop.StrengthValue * AITroop.MoraleValue * AITroop.MeleeValue * AIsCombatRandom/3500 * 
				AITroop.elevationofnbonus * (1.00f-PlayerTroop.terraindefbonus) * (1.00f-PlayerTroop.elevationdefbonus);
			
			PlayerAttackFormulaHits = PlayerTroop.StrengthValue * PlayerTroop.MoraleValue * PlayerTroop.MeleeValue * PlayerCombatRandom/3500 * 
				PlayerTroop.elevationofnbonus * (1.00f-AITroop.terraindefbonus) * (1.00f-AITroop.elevationdefbonus);
			
			// Cavalry modifiers stack. Charging infantry in square cuts the AI's hits to a tenth
			// and doubles the reply; defender cover halves them and raises the reply by half;
			// artillery targets take double while replying at half.
			if (AITroop.type == "Cavalry") {
				
				if (PlayerTroop.squareformation == true && PlayerTroop.type == "Infantry") {
					AIAttackFormulaHits = 0.1f * AIAttackFormulaHits;
					PlayerAttackFormulaHits = 2.0f * PlayerAttackFormulaHits;
				}

				if (PlayerTroop.terraindefbonus > 0) {
					AIAttackFormulaHits = 0.5f * AIAttackFormulaHits;
					PlayerAttackFormulaHits = 1.5f * PlayerAttackFormulaHits;
				}
				
				if (PlayerTroop.type == "Artillery") {
					AIAttackFormulaHits = 2.0f * AIAttackFormulaHits;
					PlayerAttackFormulaHits = 0.5f * PlayerAttackFormulaHits;				
				}

			} 
			
			if (PlayerTroop.type == "Cavalry" && AITroop.type == "Artillery") {
				PlayerAttackFormulaHits = 2.00f * PlayerAttackFormulaHits;
				AIAttackFormulaHits = 0.5f * AIAttackFormulaHits;	
			}
		
			Debug.Log("attackhits " + AIAttackFormulaHits);
			Debug.Log("deffendhits " + PlayerAttackFormulaHits);
			
			
			// Both formulas use pre-combat strength, so the exchange is simultaneous.
			// Convert.ToInt32 rounds half to even, so the 4.5 hits above remove 4 strength.
			AITroop.StrengthValue = AITroop.StrengthValue - System.Convert.ToInt32(PlayerAttackFormulaHits);
			PlayerTroop.StrengthValue = PlayerTroop.StrengthValue - System.Convert.ToInt32(AIAttackFormulaHits);
			
			PlayerTroop.MovementValue = 0;
			AITroop.MovementValue = 0;
			
			PlayerTroop.State = Troops.stateMelee;
			AITroop.State = Troops.stateMelee;
			
			deselectanddestroyactiontiles();
			
			combattookplace = true;
			
			// Morale loss counts all losses since the start, not just this fight. Start strength
			// 40 and current strength 25 give 1.5, rounded to 2, so morale drops by 2, and since 2
			// > 1 a morale check runs. This only happens when this combat cost strength.
			if (AIstrengthbeforecombat > AITroop.StrengthValue) {
				AITroop.MoraleValue = AITroop.MoraleValue - System.Convert.ToInt32((AITroop.StartStrengthValue-AITroop.StrengthValue)/10f);
				
				if (System.Convert.ToInt32((AITroop.StartStrengthValue-AITroop.StrengthValue)/10f) > 1)
					checkMorale(AITroop, PlayerTroop);
			}
			
			if (Playerstrengthbeforecombat > PlayerTroop.StrengthValue) {
				PlayerTroop.MoraleValue = PlayerTroop.MoraleValue - System.Convert.ToInt32((PlayerTroop.StartStrengthValue-PlayerTroop.StrengthValue)/10f);
				
				if (System.Convert.ToInt32((PlayerTroop.StartStrengthValue-PlayerTroop.StrengthValue)/10f) > 1)
					checkMorale(PlayerTroop, AITroop);
			}
			
		}
		
		//Ranged Combat
		
		if (AITroop.musketcharge == true) {
			// The target's position text must appear in playerCoordinates, which getunitatposition
			// builds.
			if (playerCoordinates.Contains(PlayerTroop.transform.position.ToString())) {
			
				Debug.DrawLine(AITroop.transform.position-new Vector3(0.0f, -0.75f, 0.0f), PlayerTroop.transform.position-new Vector3(0.0f, 0.75f, 0.0f), Color.green, 5); 

				RaycastHit2D[] firstraytroops = Physics2D.LinecastAll(AITroop.transform.position, PlayerTroop.transform.position,1 << LayerMask.NameToLayer("Troops"));
				RaycastHit2D[] firstrayobs = Physics2D.LinecastAll(AITroop.transform.position, PlayerTroop.transform.position,1 << LayerMask.NameToLayer("Obstruction"));
				
				RaycastHit2D[] firsthalfrayob = Physics2D.LinecastAll(AITroop.transform.position, AITroop.transform.position + new Vector3(0.5f, 0.0f, 0.0f),1 << LayerMask.NameToLayer("Obstruction"));
				RaycastHit2D[] secondhalfrayob = Physics2D.LinecastAll(PlayerTroop.transform.position, PlayerTroop.transform.position + new Vector3(0.5f, 0.0f, 0.0f),1 << LayerMask.NameToLayer("Obstruction"));
				
				// && binds tighter than ||, so artillery fires regardless of range, troops or
				// obstructions. Other units need at most two troop hits along the line, no
				// obstruction beyond those found on the shooter's and target's own hexes, and a
				// distance within weaponrange.
				if (firstraytroops.Length <= 2 && firstrayobs.Length - firsthalfrayob.Length - secondhalfrayob.Length < 1 && distance <= AITroop.weaponrange 
				    ||(AITroop.type == "Artillery")){
					
					float defterrainbonus = PlayerTroop.terraindefbonus;
					float defelevationbonus = PlayerTroop.elevationdefbonus;
					// A defence bonus of exactly 1 counts as 0 against fire.
					if (defterrainbonus == 1) defterrainbonus = 0;
					if (defelevationbonus == 1) defelevationbonus = 0;
					
					// Ranged hits = (ranged attack + remaining movement) / (distance × 100) × roll
					// × cover terms × elevation bonus. For example, (8 + 2) / (2 × 100) × 50 =
					// 2.5, and a 0.2 terrain defence brings it to 2.0, so 2 strength is lost;
					// square formation doubles it.
					PlayerAttackFormulaHits = (AITroop.RangedAttackValue + AITroop.MovementValue)/(distance * 100) * AIsCombatRandom * 
						(1.00f-defterrainbonus) * (1.00f-defelevationbonus) * AITroop.elevationofnbonus;
					
					Debug.Log("Ranged: " + PlayerAttackFormulaHits);
						Debug.Log(AIsCombatRandom);
					
					// Doubles the hits dealt when the player's target is in square.
					if (PlayerTroop.squareformation == true) PlayerAttackFormulaHits = PlayerAttackFormulaHits * 2.0f;
					
					PlayerTroop.StrengthValue = PlayerTroop.StrengthValue - System.Convert.ToInt32(PlayerAttackFormulaHits);
					AITroop.musketcharge = false;
					AITroop.MovementValue = 0;
					
					deselectanddestroyactiontiles();
					
					combattookplace = true;
					AIcombatline(AITroop.transform.position, PlayerTroop.transform.position);
				}
				else {
					Debug.Log("target is blocked");
					AIcombatline(new Vector3(0.0f,0.0f,0.0f), new Vector3(0.0f,0.0f,0.0f));
				}
			
				// Applies the same morale rule as melee, but only when a shot was fired.
				if (combattookplace) {
					if (AIstrengthbeforecombat > AITroop.StrengthValue) {
						AITroop.MoraleValue = AITroop.MoraleValue - System.Convert.ToInt32((AITroop.StartStrengthValue-AITroop.StrengthValue)/10f);
						
						if (System.Convert.ToInt32((AITroop.StartStrengthValue-AITroop.StrengthValue)/10f) > 1)
							checkMorale(AITroop, PlayerTroop);
					}
					
					if (Playerstrengthbeforecombat > PlayerTroop.StrengthValue) {
						PlayerTroop.MoraleValue = PlayerTroop.MoraleValue - System.Convert.ToInt32((PlayerTroop.StartStrengthValue-PlayerTroop.StrengthValue)/10f);
						
						if (System.Convert.ToInt32((PlayerTroop.StartStrengthValue-PlayerTroop.StrengthValue)/10f) > 1)
							checkMorale(PlayerTroop, AITroop);
					}
				}
			}
		}
		
		// Destroy is deferred, so the caller still holds both units for the rest of the frame.
		if (AITroop.StrengthValue < 1 || AITroop.MoraleValue < 1) {
			
			Destroy(AITroop.gameObject);
		}

		if (PlayerTroop.StrengthValue < 1 || PlayerTroop.MoraleValue < 1) {

			Destroy(PlayerTroop.gameObject);

		}
	}

	/// <summary>
	/// Rolls 0.00–0.99 from characters 6–7 of the Time.time fraction string and compares the roll
	/// with morale / 10. Morale 5 gives 0.5, so a roll of 0.62 forces a retreat while 0.40 holds.
	/// </summary>
	void checkMorale(Troops objunitmotion, Troops objunitagainst) {
		
		string moralecheck = (Time.time - System.Convert.ToInt32(Time.time)).ToString(".0000000");	//get the decimal and convert it to a string.  this number should be a random value between 0 and 1.
		moralecheck = moralecheck.Substring(6,2);
		float moralecheckfloat = float.Parse(moralecheck);  //convert this string back into a float.
		
		float moralecheckagainstunit = moralecheckfloat/100;
		float moralecheckmotionunit = objunitmotion.MoraleValue/10f;
		
		bool retreatsuccess = false;
		
		if (moralecheckagainstunit > moralecheckmotionunit) {
			
			Vector3 retreatdirection = getretreatdirection(objunitmotion.transform.position, objunitagainst.transform.position);
			int routcounter = 1;
			// Looks up to two hexes straight back from the attacker, treating a destination whose
			// text is absent from troopCoordinates as free. Each blocked try marks the unit broken
			// and lengthens the step. After two blocked tries routcounter is 3, and the step used
			// below is three hexes.
			while (retreatsuccess == false && routcounter < 3) {
				
				if (!troopCoordinates.Contains((objunitmotion.transform.position + retreatdirection).ToString()))
					retreatsuccess = true;
				else {
					routcounter = routcounter + 1;
					retreatdirection = routcounter * getretreatdirection(objunitmotion.transform.position, objunitagainst.transform.position);
					objunitmotion.State = Troops.stateBroken;
				}
					
			}
				
			// Retreat happens only from a hex with terrain or obstruction, never out of a
			// farmhouse, and the destination must hold no troop. After moving, the unit breaks if
			// the roll exceeds morale / 10 by more than 0.1: a roll of 0.62 against morale 5 gives
			// 0.52 > 0.5, so it breaks.
			RaycastHit2D testhexterrain = Physics2D.Linecast(objunitmotion.transform.position, objunitmotion.transform.position + new Vector3(0.1f,0.0f,0.0f),1 << LayerMask.NameToLayer("Terrain") | 1 << LayerMask.NameToLayer("Obstruction"), -2.0f, 2.0f);
			
			if (testhexterrain.collider != null) {
				
				if (!testhexterrain.collider.gameObject.name.Contains("farmhouse")) {
					
					RaycastHit2D squaretocheck = Physics2D.Linecast(objunitmotion.transform.position + retreatdirection, objunitmotion.transform.position + retreatdirection + new Vector3(0.1f,0.0f,0.0f),1 << LayerMask.NameToLayer("Troops"), -2.0f, 2.0f);
					
					if (squaretocheck.collider == null) {
						objunitmotion.transform.position = objunitmotion.transform.position + retreatdirection;
						
						if ((moralecheckagainstunit - 0.10) > (objunitmotion.MoraleValue/10f))	objunitmotion.State = Troops.stateBroken;
						
					}
					
				}
				
				// Failing both retreat tries zeroes morale, and AIcombat then destroys the unit
				// because its morale is below 1.
				if (routcounter == 3) {
					objunitmotion.MoraleValue = 0;
					Debug.Log("Unit was anihilated!");
					
				}
				
			}
		}
	}

	/// <summary>
	/// Uses the same sector math as getdirection, so the step points away from posagainst and the
	/// unit backs directly away from its attacker.
	/// </summary>
	Vector3 getretreatdirection(Vector3 posmotion, Vector3 posagainst) {

		Vector3 direction = new Vector3(0.0f,1.0f,0.0f);
		float xchange, ychange;
		
		if (posmotion.x-posagainst.x > 0.0f)
			xchange = Mathf.Abs(posmotion.x-posagainst.x);
		else
			xchange = -1.0f * (Mathf.Abs(posmotion.x-posagainst.x));
		
		if (posmotion.y-posagainst.y > 0.0f)
			ychange = Mathf.Abs(posmotion.y-posagainst.y);
		else
			ychange = -1.0f * (Mathf.Abs(posmotion.y-posagainst.y));
		
		float angle = Mathf.Atan2(xchange,ychange) * 180.0f/Mathf.PI;

		if (angle > 0) angle = angle - 180; else angle = angle + 180;

		if (angle >= 30.0f && angle < 90.0f) direction = new Vector3(-Mathf.Sqrt(3.0f)/2,-0.5f,0); //N->SE
		if (angle >= -30.0f && angle < 30.0f) direction = new Vector3(0,-1.0f,0); // W-> E
		if (angle >= -90.0f && angle < -30.0f) direction = new Vector3(Mathf.Sqrt(3.0f)/2,-0.5f,0);// W->S
		if (angle >= -150 && angle < -90.0f) direction = new Vector3(Mathf.Sqrt(3.0f)/2,0.5f,0); // W->NW
		if (angle >= -180 && angle < -150.0f) direction = new Vector3(0,1.0f,0); // SW->NE
		if (angle >= 90.0f && angle < 150.0f) direction = new Vector3(-Mathf.Sqrt(3.0f)/2,0.5f,0); // SW->N
		
		return direction; 
		
	}
	
}
