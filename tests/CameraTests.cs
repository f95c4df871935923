/*
 * Drives a started game through the zoom buttons, mouse drags and the quit-to-menu button. It
 * checks the main camera's orthographic size and position, the font size of unit labels, and that
 * quitting resets turn, side, units and movement tiles. Every test starts a game with a play
 * button first, so each check begins from the camera the board sets up at 5,-9,-10 with size 4.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

public class CameraTests
{
	[Fact]
	public void ZoomStaysBetweenTwoAndFiveAndScalesTheLabels()
	{
		Start("btnPlayFrance");
		// Starting from size 4, zooming in steps to 3 and then 2, and a third press leaves it at
		// 2, so 2 is the lower bound.
		foreach (var size in new[] { 3, 2, 2 }) {
			Example.Press("btnInGameZoomIn");
			Assert.Equal(size, Camera.main.orthographicSize);
		}
		// At size 2 the HP label font is 45; at size 5 it drops to 18.
		Assert.Equal(45, Units[0].HPstyle.fontSize);
		foreach (var size in new[] { 3, 4, 5, 5 }) {
			Example.Press("btnInGameZoomOut");
			Assert.Equal(size, Camera.main.orthographicSize);
		}
		Assert.Equal(18, Units[0].HPstyle.fontSize);
	}

	[Fact]
	public void DraggingMovesTheBoardWithinItsBounds()
	{
		Start("btnPlayFrance");
		// A 96-pixel drag to the right moves the camera x from 5 to 4, so the board follows the
		// pointer.
		Driver.Drag(600, 400, 696, 400);
		Assert.Equal(new Vector3(4, -9, -10), Camera.main.transform.position);
		// Further drags right and up leave the camera at 4,-9, so both of these drags are held at
		// a bound.
		Driver.Drag(600, 400, 1000, 400, 1);
		Driver.Drag(600, 400, 600, 0, 1);
		Assert.Equal(new Vector3(4, -9, -10), Camera.main.transform.position);
		// The same unit is drawn at x 365 before any drag, and 365 plus the 96-pixel drag gives
		// 461.
		Assert.Contains("FrenchGuardChassuer(Clone) at 461, 576", Shown);
	}

	[Fact]
	public void QuitToMainReloadsTheMenuAndANewGameStarts()
	{
		Start("btnPlayFrance");
		// The French unit at 4,11 is selected before quitting, and the empty Tiles check below
		// shows that quitting clears its movement tiles.
		Click(4, 11);
		Example.Press("btnInGameMenu");
		Example.Press("btnQuittoMain");
		Assert.Contains("Map to Play", Shown);
		Assert.Equal(1, Game.turnnumber);
		Assert.Equal("", Game.playerside);
		// The menu keeps 22 units parked left of x -2, off the board area that starts at x -0.75;
		// starting a game brings the count to 25.
		Assert.Equal(22, Units.Length);
		Assert.All(Units, u => Assert.True(u.transform.position.x < -2));
		Assert.Empty(Tiles);

		Example.Press("btnPlayAngloAlies");
		Assert.Equal(25, Units.Length);
		Assert.True(Drew("label", "AngloAllies ") && Drew("label", "TURN: 1 of 8"));
	}
}
