// Does the engine's part of loading the game: builds in code the objects a scene would hold,
// then runs frames from the commands on standard input and prints the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Each key must name a public Map field, or GetField returns null and SetValue throws. Each
	/// type must also derive from Troops for the cast in BuildScene to succeed.
	/// </summary>
	static readonly Dictionary<string, Type> Units = new Dictionary<string, Type> {
		{ "britishartillery", typeof(BritishArtillery) }, { "britishline", typeof(BritishLine) }, { "britishlight", typeof(BritishLight) },
		{ "britishrifle", typeof(BritishRifles) }, { "britishscotsgreys", typeof(BritishScotsGreys) }, { "britishlightdragoons", typeof(BritishLightDragoons) },
		{ "britishhighlander", typeof(BritishHighlander) }, { "frenchartillery", typeof(FrenchArtillery) }, { "frenchguardgrenadier", typeof(FrenchGuardGrenadier) },
		{ "frenchline", typeof(FrenchLine) }, { "frenchlight", typeof(FrenchLight) }, { "frenchcurassier", typeof(FrenchCurassier) },
		{ "frenchlancer", typeof(FrenchLancers) }, { "frenchhussar", typeof(FrenchHussar) }, { "frenchguardchassuer", typeof(FrenchGuardChassuer) },
		{ "prussianartillery", typeof(PrussianArtillery) }, { "prussianline", typeof(PrussianLine) }, { "prussianlandwehr", typeof(PrussianLandwehr) },
		{ "prussianrifle", typeof(PrussianRifles) }, { "prussiandeathsheadhussar", typeof(PrussianDeathHeadHussar) }, { "prussianuhlan", typeof(PrussianUhlan) },
		{ "prussianroyalguard", typeof(PrussianRoyalGuard) },
	};

	/// <summary>
	/// Each name is also a Map field. The "height" entry fills that field, but its object is named
	/// "raised". Farmhouse and lightforrest go on the Obstruction layer instead of Terrain.
	/// </summary>
	static readonly string[] Terrain = { "field", "lightforrest", "mud", "farmhouse", "road1", "road2", "road3", "road12", "road13", "road21", "road31", "road32", "road23", "slope", "height" };

	/// <summary>
	/// Counts the templates made so far. BuildScene resets it because Driver.Load calls the builder
	/// again on each level load, so the same slots are reused.
	/// </summary>
	static int templates;

	/// <summary>Level 0: the camera, the Map and the templates it copies, off the board left of x = -2.</summary>
	public static void BuildScene()
	{
		templates = 0;
		var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		// On Main's 1024 by 768 screen this gives 768 / 2 / 5 = 76.8 pixels per world unit. While
		// the camera stays at the origin, world (0, 0) falls on pixel (512, 384).
		camera.orthographicSize = 5;
		camera.gameObject.AddComponent<CameraControl>();

		var mapObject = new GameObject("Map");
		var map = mapObject.AddComponent<Map>();
		mapObject.AddComponent<LineRenderer>();
		map.maincam = camera;
		map.Maptext = Text("Map");
		map.MapHougoumonttext = Text("MapHougoumont");
		map.Abouttext = Text("About");
		map.AboutINFtext = Text("AboutINF");
		map.AboutCAVtext = Text("AboutCAV");
		map.AboutARTLtext = Text("AboutARTL");
		// GUI items report a texture by its name, so each public Texture field of Map gets a
		// texture named after that field.
		foreach (var field in typeof(Map).GetFields().Where(f => f.FieldType == typeof(Texture)))
			field.SetValue(map, new Texture { name = field.Name });

		foreach (var name in Terrain) {
			var obstruction = name == "farmhouse" || name == "lightforrest";
			var tile = Template(name == "height" ? "raised" : name, obstruction ? "Obstruction" : "Terrain", true);
			tile.AddComponent<Tile>();
			typeof(Map).GetField(name).SetValue(map, tile);
		}
		var moveTile = Template("MovementTile", "MoveTile", true).AddComponent<MovementTile>();
		var selectTile = Template("SelectTile", "Default", false).AddComponent<SelectTile>();
		var targetTile = Template("TargetTile", "Default", false);
		targetTile.AddComponent<TargetTile>();
		foreach (var unit in Units) {
			// The template is named after its class, such as FrenchGuardChassuer, so its clones
			// show in Screen as that name plus "(Clone)".
			var troop = (Troops)Template(unit.Value.Name, "Troops", true).AddComponent(unit.Value);
			troop.gameObject.AddComponent<LineRenderer>();
			troop.rangehex = moveTile;
			troop.targethex = targetTile;
			troop.UnitSelected = selectTile;
			troop.MusketLoaded = new Texture { name = "MusketLoaded" };
			troop.MusketEmptied = new Texture { name = "MusketEmptied" };
			troop.SquareFormationIndicator = new Texture { name = "SquareFormationIndicator" };
			typeof(Map).GetField(unit.Key).SetValue(map, troop.gameObject);
		}
		var point = Template("VictoryPoint", "Default", false).AddComponent<VictoryPoint>();
		point.FranceFlag = map.FranceFlag;
		point.BritainFlag = map.BritainFlag;
		point.PrussiaFlag = map.PrussiaFlag;
		point.maincam = camera;
		map.victorypoint = point.gameObject;
	}

	static TextAsset Text(string name) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt")));

	static GameObject Template(string name, string layer, bool collider)
	{
		var template = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
		// The first template sits at x = -3, the next at -4.5, then -6, all at y = 10. The camera
		// puts y = 10 at pixel 10 * 76.8 + 384 = 1152, past the 768-pixel height, so Screen never
		// lists a template.
		template.transform.position = new Vector3(-3 - 1.5f * templates++, 10, 0);
		// Clones keep this collider. Driver.Frame uses it to find what is under the mouse, and
		// Physics2D line casts hit it.
		if (collider) template.AddComponent<Collider2D>().radius = 0.5f;
		return template;
	}

	/// <summary>The screen as text: units, victory points and the select border where they show, combat lines, and what OnGUI drew.</summary>
	public static string Screen()
	{
		var lines = new List<string>();
		var camera = Camera.main;
		// Subtracting from Screen.height moves positions to a top-left origin, matching the GUI
		// rectangles listed below.
		foreach (var thing in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(b => b is Troops || b is VictoryPoint || b is SelectTile)) {
			var p = camera.WorldToScreenPoint(thing.transform.position);
			if (p.x >= 0 && p.x < UnityEngine.Screen.width && p.y >= 0 && p.y < UnityEngine.Screen.height)
				lines.Add(string.Format("{0} at {1:0}, {2:0}", thing.name, p.x, UnityEngine.Screen.height - p.y));
		}
		// A renderer that was never set keeps both ends at the origin and is skipped, since !=
		// treats points within 1e-5 as equal.
		foreach (LineRenderer line in UnityEngine.Object.FindObjectsOfType(typeof(LineRenderer)))
			if (line.enabled && line.GetPosition(0) != line.GetPosition(1))
				lines.Add("combat line " + line.GetPosition(0) + " - " + line.GetPosition(1));
		// Items with empty text are dropped, and so are texture buttons drawn with no texture.
		// Newlines are escaped so each item stays on one output line.
		foreach (var item in Driver.Drawn.Where(i => i.text != "" && i.rect.x + i.rect.width > 0 && i.rect.x < UnityEngine.Screen.width && i.rect.y + i.rect.height > 0 && i.rect.y < UnityEngine.Screen.height))
			lines.Add(string.Format("{0} \"{1}\" at {2:0}, {3:0} ({4:0} x {5:0})", item.kind, item.text.Replace("\n", "\\n"), item.rect.x, item.rect.y, item.rect.width, item.rect.height));
		return string.Join("\n", lines);
	}

	/// <summary>Clicks the centre of the button last drawn with that text or texture name.</summary>
	public static void Press(string name)
	{
		// Drawn holds only the last frame's OnGUI items. With no match, Last throws
		// InvalidOperationException, which Main catches and prints.
		var button = Driver.Drawn.Last(i => i.kind == "button" && i.text == name);
		Driver.Click(button.rect.x + button.rect.width / 2, button.rect.y + button.rect.height / 2);
	}

	public static void Run(string command)
	{
		var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A word that fails to parse becomes 0, so "click 5 x" clicks at (5, 0), and too few
		// numbers throw IndexOutOfRangeException. Decimals take a point because Driver.Start sets
		// the invariant culture.
		var n = words.Skip(1).Select(w => float.TryParse(w, out var f) ? f : 0).ToArray();
		switch (words[0]) {
			case "click": Driver.Click(n[0], n[1]); break;
			case "press": Press(words[1]); break;
			case "drag": Driver.Drag(n[0], n[1], n[2], n[3]); break;
			case "wait": Driver.Wait(n[0]); break;
			default: throw new ArgumentException("unknown command: " + words[0]);
		}
	}

	public static void Main()
	{
		Driver.Start(1024, 768, BuildScene);
		// One frame runs Start, Update and OnGUI, so Drawn is filled before the first screen is
		// printed.
		Driver.Frame();
		Console.WriteLine(Screen());
		for (string command; (command = Console.ReadLine()) != null;) {
			if (command.Trim() == "") continue;
			Console.WriteLine("> " + command);
			// Only these three exception types are printed, and they skip the screen print; any
			// other exception ends the program.
			try { Run(command); }
			catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is IndexOutOfRangeException) { Console.WriteLine(e.Message); continue; }
			Console.WriteLine(Screen());
		}
	}
}
