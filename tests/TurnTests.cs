/*
 * Plays whole turns against the computer and between two players. It checks turn count, unit
 * refresh, computer movement, square formation, fire damage, victory points and end-of-game
 * results. Driver.Wait lets the computer's moves run in sequence: a wait of a few seconds stops
 * partway through its turn, and 20 seconds lets it finish. Units and points are fetched by hex
 * before any action, because a lookup by hex after a move would miss them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

public class TurnTests
{
	[Fact]
	public void EndingTheTurnRefreshesOwnUnitsAndTheComputerMovesAndFights()
	{
		Start("btnPlayFrance");
		Click(2, 11);
		Click(3, 7);
		// Read after the clicks, so the unit is still on 2,11; the computer's units are fetched
		// before they move.
		var light = Unit(2, 11);
		var landwehr = Unit(7, 6);
		var hussars = Unit(8, 7);
		var prussianLine = Unit(6, 6);
		Example.Press("btnEndTurn");
		// The turn number is already 2 as soon as End Turn is pressed, while the computer is still
		// moving.
		Assert.Equal("AI Player is moving", Game.GUIMessage);
		Assert.Equal(2, Game.turnnumber);
		Assert.True(light.musketcharge);
		Assert.Equal(6, light.MovementValue);
		Assert.Empty(Tiles);

		Driver.Wait(0.5f);
		// Pressing End Turn or clicking a unit during the computer's move changes nothing: the
		// turn stays 2 and no tiles appear.
		Example.Press("btnEndTurn");
		Assert.Equal(2, Game.turnnumber);
		Click(4, 11);
		Assert.Empty(Tiles);

		Driver.Wait(20);
		// After the computer finishes, the message clears and the player regains access, so the
		// same click now shows tiles.
		Assert.Equal("", Game.GUIMessage);
		Assert.True(Game.playerhasaccess);
		Assert.True(Vector3.Distance(landwehr.transform.position, Hex(6, 12)) < Vector3.Distance(Hex(7, 6), Hex(6, 12)));
		// Infantry already on a victory point holds it.
		Assert.True(OnHex(prussianLine, 6, 6));
		// Cavalry charges the nearest French unit within 6.
		Assert.False(OnHex(hussars, 8, 7));
		Assert.True(hussars.StrengthValue < 50);
		Click(4, 11);
		Assert.NotEmpty(Tiles);
	}

	[Fact]
	public void ComputerInfantryHeadOnlyForPointsThePlayerStillHolds()
	{
		Start("btnPlayFrance");
		var point = Point(3, 9);
		var landwehr = Unit(7, 6);
		Click(4, 11);
		// The French unit from 4,11 takes the point at 3,9 before the turn ends.
		Click(3, 9);
		Example.Press("btnEndTurn");
		Driver.Wait(20);
		Example.Press("btnEndTurn");
		Driver.Wait(20);
		// The highlanders took the point back before the landwehr moved, so it heads for 6, 12.
		Assert.Equal("AngloAllies", point.Side);
		Assert.True(Vector3.Distance(landwehr.transform.position, Hex(6, 12)) < 2);
	}

	[Fact]
	public void ComputerInfantryFormsSquareAgainstCavalryWithinTwo()
	{
		Start("btnPlayFrance");
		var prussianLine = Unit(6, 6);
		var landwehr = Unit(7, 6);
		Click(8, 12);
		Click(6, 7);
		Example.Press("btnEndTurn");
		// 7.5 seconds into the computer's turn, after the French unit moved from 8,12 to 6,7, only
		// the Prussian line at 6,6 has formed square.
		Driver.Wait(7.5f);
		Assert.True(prussianLine.squareformation);
		Assert.False(landwehr.squareformation);
	}

	[Fact]
	public void ComputerFireAtASquareHitsDouble()
	{
		// Restarts the game on each call, so both runs begin from the same board; returns 100
		// minus the line's remaining strength.
		int Loss(bool square)
		{
			Start("btnPlayFrance");
			Click(7, 11);
			var line = Unit(7, 11);
			if (square) Example.Press("SquareFormationIndicator"); else Driver.Click(100, 300);
			Example.Press("btnEndTurn");
			// Before the computer's cavalry, its tenth unit, moves.
			Driver.Wait(11.5f);
			return 100 - line.StrengthValue;
		}
		var open = Loss(false);
		// The loss in square must be double the open loss within 2; for example, an open loss of
		// 10 allows 18 to 22.
		Assert.InRange(Loss(true), 2 * open - 2, 2 * open + 2);
		Assert.True(open > 0);
	}

	[Fact]
	public void AVictoryPointTakesTheSideAndFlagOfTheUnitOnIt()
	{
		Start("btnPlayFrance");
		var point = Point(3, 9);
		Assert.Equal("", point.Side);
		Click(4, 11);
		Click(3, 9);
		Driver.Frame();
		Assert.Equal("France", point.Side);
		// The French flag is drawn at x near 281 once the point turns French.
		Assert.Contains(Driver.Drawn, i => i.kind == "texture" && i.text == "FranceFlag" && System.Math.Abs(i.rect.x - 281) < 1);
		Example.Press("btnEndTurn");
		Assert.Equal(2, Game.FranceVPCount);
		Assert.Equal(1, Game.AngloAlliesVPCount);
	}

	[Theory]
	[InlineData(false, "Defeat", "BritainFlag", "PrussiaFlag")]
	[InlineData(true, "Victory", "FranceFlag", "FranceFlag")]
	public void AfterTurnEightTheSideHoldingMorePointsWins(bool takePoint, string result, string flag, string enemyFlag)
	{
		Start("btn2Players");
		// Eight rounds of a France turn followed by an AngloAllies turn; the result stays empty
		// until the eighth AngloAllies press.
		for (int turn = 1; turn <= 8; turn++) {
			Example.Press("btnFranceTurn");
			// Holding point 3,9 from turn 1 decides the game: with it France wins under two French
			// flags, without it the British and Prussian flags show defeat.
			if (takePoint && turn == 1) {
				Click(4, 11);
				Click(3, 9);
			}
			Assert.Equal("", Game.GUIEndGame);
			Example.Press("btnAngloAllyTurn");
		}
		Assert.Equal(result, Game.GUIEndGame);
		Assert.True(Drew("texture", flag) && Drew("texture", enemyFlag) && Drew("button", "btnQuittoMain"));
		Assert.False(Game.playerhasaccess);
		// After the game ends, clicking a unit offers no tiles and reports Game Over.
		Click(4, 6);
		Assert.Empty(Tiles);
		Assert.Equal("Game Over", Game.GUIInformation);

		Example.Press("btnQuittoMain");
		Assert.Contains("Map to Play", Shown);
	}

	[Fact]
	public void DestroyingEveryEnemyWins()
	{
		Start("btnPlayFrance");
		// With every non-French unit destroyed, ending the turn is a Victory, and two French flags
		// are drawn at y 105.
		foreach (var unit in Units.Where(u => u.Side != "France")) Object.Destroy(unit.gameObject);
		Example.Press("btnEndTurn");
		Assert.Equal("Victory", Game.GUIEndGame);
		Driver.Frame();
		Assert.True(Drew("label", "Victory"));
		Assert.Equal(2, Driver.Drawn.Count(i => i.text == "FranceFlag" && i.rect.y == 105));
	}

	[Fact]
	public void LosingTheLastUnitInTheComputersTurnIsADefeat()
	{
		Start("btnPlayFrance");
		Example.Press("btnEndTurn");
		Driver.Wait(2.5f);
		// The French units are destroyed 2.5 seconds into the computer's turn; the player still
		// gets access back, and the next End Turn reports Defeat.
		foreach (var unit in Units.Where(u => u.Side == "France")) Object.Destroy(unit.gameObject);
		Driver.Wait(2);
		Assert.True(Game.playerhasaccess);
		Example.Press("btnEndTurn");
		Assert.Equal("Defeat", Game.GUIEndGame);
		Driver.Frame();
		Assert.True(Drew("label", "Defeat") && Drew("texture", "BritainFlag") && Drew("texture", "PrussiaFlag"));
	}

	[Fact]
	public void TwoPlayersHandTheMoveOverAndAdvanceTheTurnAfterFrance()
	{
		Start("btn2Players");
		Click(4, 11);
		// AngloAllies move first, so clicking the French unit at 4,11 leaves it idle and offers no
		// tiles.
		Assert.Equal(Troops.stateIdle, Unit(4, 11).State);
		Assert.Empty(Tiles);
		Click(4, 6);
		Click(4, 8);
		var light = Unit(4, 8);
		// The move from 4,6 to 4,8 used 4 of its 6 points, leaving 2.
		Assert.Equal(2, light.MovementValue);

		// Handing over to France keeps the turn at 1 but refreshes the AngloAllies unit back to 6.
		Example.Press("btnFranceTurn");
		Assert.Equal("France", Game.playerside);
		Assert.Equal(6, light.MovementValue);
		Assert.Equal(1, Game.turnnumber);
		Click(4, 11);
		Click(4, 10);
		var guard = Unit(4, 10);
		Assert.Equal(4, guard.MovementValue);

		// Only the AngloAllies hand-over advances the turn to 2, and it refreshes the French guard
		// from 4 back to 6.
		Example.Press("btnAngloAllyTurn");
		Assert.Equal("AngloAllies", Game.playerside);
		Assert.Equal(2, Game.turnnumber);
		Assert.Equal(6, guard.MovementValue);
		Assert.True(Drew("label", "TURN: 2 of 8") && Drew("button", "btnFranceTurn"));
	}
}
