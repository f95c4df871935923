// Helpers that play the scene the example builds: start it, press its buttons, click its hexes.
using System.Linq;
using UnityEngine;

static class Scene
{
	/// <summary>
	/// Builds a 1024x768 scene with Example.BuildScene and runs one frame before pressing anything;
	/// with a null button the menu stays showing.
	/// </summary>
	public static void Start(string button = null)
	{
		Driver.Start(1024, 768, Example.BuildScene);
		Driver.Frame();
		if (button != null) Example.Press(button);
	}

	/// <summary>
	/// Single throws if the scene holds zero Maps or more than one.
	/// </summary>
	public static Map Game => (Map)Object.FindObjectsOfType(typeof(Map)).Single();

	public static Troops[] Units => Object.FindObjectsOfType(typeof(Troops)).Cast<Troops>().ToArray();

	/// <summary>
	/// Returns null when no unit stands on the hex and throws if two do.
	/// </summary>
	public static Troops Unit(int column, int row) => Units.SingleOrDefault(u => OnHex(u, column, row));

	/// <summary>
	/// Unlike Unit, this throws when no victory point is on the hex.
	/// </summary>
	public static VictoryPoint Point(int column, int row) => Object.FindObjectsOfType(typeof(VictoryPoint)).Cast<VictoryPoint>().Single(v => OnHex(v, column, row));

	/// <summary>
	/// Drops z before comparing, so objects at any depth match a hex whose x and y centre lies
	/// within 0.01.
	/// </summary>
	public static bool OnHex(Component c, int column, int row) => Vector3.Distance(new Vector3(c.transform.position.x, c.transform.position.y, 0), Hex(column, row)) < 0.01f;

	/// <summary>Where the map puts column j, row k: odd columns half a hex higher.</summary>
	public static Vector3 Hex(int column, int row) => new Vector3(column * 0.8660254f, -(row - column % 2 * 0.5f), 0);

	public static void Click(int column, int row)
	{
		// For example, Hex(3, 9) is at 2.598, -8.5, because odd column 3 is raised by half a hex.
		var p = Camera.main.WorldToScreenPoint(Hex(column, row));
		// WorldToScreenPoint counts y from the bottom, so y is flipped against Screen.height
		// before clicking.
		Driver.Click(p.x, Screen.height - p.y);
	}

	/// <summary>
	/// Only MovementTile objects tagged Respawn are counted; the tests read these as the tiles
	/// offered to a selected unit.
	/// </summary>
	public static MovementTile[] Tiles => Object.FindObjectsOfType(typeof(MovementTile)).Cast<MovementTile>().Where(t => t.tag == "Respawn").ToArray();

	public static MovementTile Tile(int column, int row) => Tiles.SingleOrDefault(t => OnHex(t, column, row));

	/// <summary>
	/// The text must match exactly, so "AngloAllies " with its trailing space is a different item
	/// from "AngloAllies".
	/// </summary>
	public static bool Drew(string kind, string text) => Driver.Drawn.Any(i => i.kind == kind && i.text == text);

	public static string Shown => Example.Screen();
}
