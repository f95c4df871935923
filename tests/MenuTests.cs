/*
 * Covers the main menu and how each way of starting a game builds the board. Help buttons toggle a
 * single long text and hide the play buttons. Both sides get the same board of 210 tiles, 25 units
 * and 4 victory points, and two-player mode starts on the AngloAllies side. Tests across the
 * assembly run one at a time, as the CollectionBehavior attribute sets, because the helpers look
 * up objects across the whole scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	[Fact]
	public void HelpButtonsShowOneTextAtATimeAndHideThePlayButtons()
	{
		Start();
		Assert.Contains("Map to Play", Shown);
		// Each button is paired with the text object it should show, so the drawn label can be
		// matched against that object's text.
		foreach (var (button, text) in new[] { ("About", Game.Abouttext), ("INF", Game.AboutINFtext), ("CAV", Game.AboutCAVtext), ("ARTL", Game.AboutARTLtext) }) {
			Example.Press(button);
			Assert.True(Drew("label", text.text));
			// Only the help texts are longer than 100 characters, so exactly one such label means
			// each press replaced the previous text instead of adding to it.
			Assert.Single(Driver.Drawn, i => i.kind == "label" && i.text.Length > 100);
			Assert.False(Drew("button", "btnPlayFrance"));
		}
		// ARTL was the last button pressed in the loop, so pressing it again closes its text and
		// brings the play buttons back.
		Example.Press("ARTL");
		Assert.DoesNotContain(Driver.Drawn, i => i.text.Length > 100);
		Assert.True(Drew("button", "btnPlayFrance") && Drew("button", "btn2Players"));
	}

	[Theory]
	[InlineData("btnPlayFrance", "France")]
	[InlineData("btnPlayAngloAlies", "AngloAllies")]
	public void PlayingAgainstTheComputerBuildsTheBoard(string button, string side)
	{
		Start(button);
		// The x > -0.75 filter counts only tiles on the board, leaving out anything parked to the
		// left with the menu units.
		Assert.Equal(210, Object.FindObjectsOfType(typeof(Tile)).Cast<Tile>().Count(t => t.transform.position.x > -0.75f));
		Assert.Equal(25, Units.Length);
		// 11 of the 25 units are French, whichever side the player picks; only the side label
		// differs between the two cases.
		Assert.Equal(11, Units.Count(u => u.Side == "France"));
		Assert.All(Units, u => Assert.True(u.transform.position.x > -0.75f && u.transform.position.y > -14.25f));
		Assert.Equal(4, Object.FindObjectsOfType(typeof(VictoryPoint)).Length);
		Assert.Equal(new Vector3(5, -9, -10), Camera.main.transform.position);
		Assert.Equal(4, Camera.main.orthographicSize);
		Assert.True(Drew("label", "TURN: 1 of 8") && Drew("label", side + " ") && Drew("button", "btnEndTurn"));
		Assert.Contains("FrenchGuardChassuer(Clone) at 365, 576", Shown);
	}

	[Fact]
	public void TwoPlayerGameStartsWithTheAngloAllies()
	{
		Start("btn2Players");
		Assert.Equal("AngloAllies", Game.playerside);
		Assert.True(Drew("button", "btnFranceTurn") && Drew("label", "TURN: 1 of 8"));
		Assert.False(Drew("button", "btnEndTurn"));
	}
}
