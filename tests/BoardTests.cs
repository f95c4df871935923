/*
 * Plays short games through the stub engine and checks rules of the board. Each test starts from a
 * menu button, clicks hexes by column and row, and reads back units, movement tiles, Game's GUI
 * strings and the items OnGUI drew. Driver.Drawn holds only the last frame's items, so each DrewAt
 * check follows the click whose result it tests. AttackTheFrenchLine sets up one two-player
 * exchange, so the square tests can compare the same attack on an open line and on a square.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

public class BoardTests
{
	/// <summary>
	/// Matches kind and text exactly and the top-left corner within one pixel, in GUI coordinates
	/// with the origin at the top left.
	/// </summary>
	static bool DrewAt(string kind, string text, float x, float y) => Driver.Drawn.Any(i => i.kind == kind && i.text == text && System.Math.Abs(i.rect.x - x) < 1 && System.Math.Abs(i.rect.y - y) < 1);

	[Fact]
	public void OverlayShowsMenMoraleMusketsAndTheCombatLine()
	{
		Start("btnPlayFrance");
		// The guard chasseurs stand at pixel 365, 576; French cuirassiers at 115, 624; British light infantry at 365, 96.
		Assert.True(DrewAt("label", "100", 370, 576) && DrewAt("label", "16", 375, 556));
		// The loaded musket icon sits at -15, -10 from its unit. The cuirassiers at 115, 624 and
		// the British light infantry at 365, 96 show no icon there, although the British unit
		// still gets its men label.
		Assert.True(DrewAt("texture", "MusketLoaded", 350, 566));
		Assert.False(DrewAt("texture", "MusketLoaded", 100, 614));
		Assert.True(DrewAt("label", "100", 370, 96));
		Assert.False(DrewAt("texture", "MusketLoaded", 350, 86));

		Click(2, 11);
		Click(3, 7);
		// At the same offset, the emptied icon at 183, 566 puts the shooter at 198, 576. The
		// combat line is printed in world units through Vector3.ToString with one decimal.
		Assert.True(DrewAt("texture", "MusketEmptied", 183, 566));
		Assert.Contains("combat line (1.7, -11.0, -1.0) - (2.6, -6.5, -1.0)", Shown);
	}

	[Fact]
	public void SelectingAUnitShowsItsPanelAndTheTilesItCanPayFor()
	{
		Start("btnPlayFrance");
		Click(4, 11);
		Assert.Equal("\nFrenchGuardChassuer\nMen: 100\nMorale: 16\nMelee: 3\nRange: 5\nRanged Attack:30", Game.GUIInformation);
		Assert.Equal(Troops.stateSelected, Unit(4, 11).State);
		Assert.Contains("SelectTile(Clone) at 365, 576", Shown);
		// Costs add up along the way: the step to (4, 10) costs 2, and (4, 9) beyond it totals 6,
		// the most the guard chasseurs can pay.
		Assert.Equal(2, Tile(4, 10).totalcost);
		Assert.True(DrewAt("label", "2", 370, 450));
		Assert.Equal(6, Tile(4, 9).totalcost);
		Assert.Null(Tile(3, 11));
		Assert.Null(Tile(2, 9));
		Assert.All(Tiles, t => Assert.InRange(t.totalcost, 1, 6));

		// Clicking the selected unit again deselects it and removes its tiles.
		Click(4, 11);
		Assert.Empty(Tiles);
		Assert.Equal(Troops.stateIdle, Unit(4, 11).State);
		Assert.DoesNotContain("SelectTile", Shown);

		Click(4, 6);
		Assert.StartsWith("\nBritishLight\nMen: 100", Game.GUIInformation);
		Assert.Empty(Tiles);
	}

	[Fact]
	public void TileCostsFollowTerrainAndRing()
	{
		Start("btn2Players");
		Click(4, 6);
		Assert.Equal(2, Tile(4, 5).totalcost);
		Click(1, 7);
		Assert.Equal(3, Tile(1, 8).totalcost);
		// The Scots Greys start with their full 7, no more.
		Assert.All(Tiles, t => Assert.InRange(t.totalcost, 1, 7));
		Example.Press("btnFranceTurn");
		Click(4, 11);
		Assert.Equal(3, Tile(6, 11).totalcost);
		Assert.Equal(6, Tile(5, 13).totalcost);
		Assert.Equal(6, Tile(4, 9).totalcost);
		Click(8, 11);
		Assert.Equal(5, Tile(8, 9).totalcost);
	}

	[Fact]
	public void MovingSpendsTheTileCostAndLaysTilesForWhatIsLeft()
	{
		Start("btnPlayFrance");
		Click(4, 11);
		Click(4, 10);
		var unit = Unit(4, 10);
		Assert.NotNull(unit);
		// 6 - 2 = 4: moving onto the cost-2 tile leaves 4, and the tiles are laid again from the
		// new hex, so (4, 9) now costs 4 instead of 6.
		Assert.Equal(4, unit.MovementValue);
		Assert.NotEmpty(Tiles);
		Assert.All(Tiles, t => Assert.InRange(t.totalcost, 1, 4));
		Assert.Equal(4, Tile(4, 9).totalcost);

		Click(4, 9);
		Assert.Same(unit, Unit(4, 9));
		// Spending the last 4 leaves 0 and no tiles, but the unit stays selected.
		Assert.Equal(0, unit.MovementValue);
		Assert.Empty(Tiles);
		Assert.Equal(Troops.stateSelected, unit.State);
	}

	[Fact]
	public void FireNeedsALoadedMusketRangeAndSightExceptForArtillery()
	{
		Start("btnPlayFrance");
		// In range and in sight: the light infantry fires on the dragoons.
		Click(2, 11);
		Click(3, 7);
		var shooter = Unit(2, 11);
		Assert.InRange(Unit(3, 7).StrengthValue, 1, 49);
		Assert.False(shooter.musketcharge);
		// Firing empties the musket and also uses up all movement.
		Assert.Equal(0, shooter.MovementValue);
		Assert.Equal("", Game.GUIMessage);

		// Out of range: the line's range is 3, the Scots Greys stand 4 away.
		Click(1, 11);
		Click(1, 7);
		Assert.Equal("Target is out of range or blocked", Game.GUIMessage);
		// A refused shot changes nothing: the target keeps 50 men and the shooter stays loaded.
		Assert.Equal(50, Unit(1, 7).StrengthValue);
		Assert.True(Unit(1, 11).musketcharge);

		// In range but behind the farmhouse.
		Click(4, 11);
		Click(4, 6);
		Assert.Equal("Target is out of range or blocked", Game.GUIMessage);
		Assert.Equal(100, Unit(4, 6).StrengthValue);

		// Artillery fires past the dragoons in the way.
		Click(5, 11);
		Click(3, 6);
		Assert.Equal("", Game.GUIMessage);
		Assert.False(Unit(5, 11).musketcharge);
		Assert.True(Unit(3, 6).StrengthValue < 100);
	}

	[Fact]
	public void MeleeCostsBothSidesAndSendsTheBrokenUnitBack()
	{
		Start("btn2Players");
		Click(1, 7);
		Click(1, 10);
		var greys = Unit(1, 10);
		var line = Unit(1, 11);
		Click(1, 11);
		Assert.True(greys.StrengthValue < 50 && line.StrengthValue < 100);
		// Morale falls one point per ten men lost from 7. Convert.ToInt32 rounds a tie to the even
		// integer, so 15 lost gives 7 - 2 = 5, and 25 lost also gives 7 - 2 = 5.
		Assert.Equal(7 - System.Convert.ToInt32((100 - line.StrengthValue) / 10f), line.MoraleValue);
		Assert.True(greys.MoraleValue < 8);
		Assert.Equal(0, greys.MovementValue);
		// The line failed its check and fell back, past the cuirassiers behind it.
		Assert.True(OnHex(line, 1, 13));
		Assert.True(OnHex(greys, 1, 9));
		Assert.Contains("combat line", Shown);
	}

	[Fact]
	public void MeleeEndsWhenARoundCostsNeitherSideAMan()
	{
		Start("btn2Players");
		Click(1, 7);
		Click(1, 10);
		var greys = Unit(1, 10);
		var line = Unit(1, 11);
		greys.StrengthValue = line.StrengthValue = 2;
		greys.MoraleValue = line.MoraleValue = 1;
		// Task.Wait returns false after 10 seconds, so a melee that never ends fails the test
		// instead of hanging it.
		Assert.True(System.Threading.Tasks.Task.Run(() => Click(1, 11)).Wait(10000));
		Assert.True(greys.StrengthValue == 2 && line.StrengthValue == 2);
		Assert.Equal(0, greys.MovementValue);
	}

	[Fact]
	public void AUnitInAFarmhouseIsFiredOnInsteadOfChargedAndHoldsItToTheEnd()
	{
		Start("btn2Players");
		Example.Press("btnFranceTurn");
		Click(4, 11);
		Click(4, 9);
		var guard = Unit(4, 9);
		Example.Press("btnAngloAllyTurn");
		Click(4, 6);
		Click(4, 8);
		var light = Unit(4, 8);
		Click(4, 9);
		// The light infantry fired instead of charging: it lost no men and its musket is empty.
		Assert.Equal(100, light.StrengthValue);
		Assert.False(light.musketcharge);
		Assert.True(guard.StrengthValue < 100);
		Assert.True(OnHex(guard, 4, 9));

		// Worn down, the guard charges from the farmhouse, cannot fall back, and the melee ends
		// when it is destroyed.
		Example.Press("btnFranceTurn");
		guard.StrengthValue = 30;
		guard.MoraleValue = 2;
		Click(4, 9);
		Click(4, 8);
		// The stub's == counts a destroyed object as null, so this passes once the guard is
		// destroyed.
		Assert.True(guard == null);
		Assert.True(OnHex(light, 4, 8) && light.StrengthValue > 90);
	}

	[Fact]
	public void SquareButtonTogglesTheFormationAndItsIcon()
	{
		Start("btnPlayFrance");
		Click(7, 11);
		Example.Press("SquareFormationIndicator");
		Assert.True(Unit(7, 11).squareformation);
		Assert.True(DrewAt("texture", "SquareFormationIndicator", 604, 528));
		Example.Press("SquareFormationIndicator");
		Assert.False(Unit(7, 11).squareformation);
		Assert.False(Drew("texture", "SquareFormationIndicator"));
	}

	/// <summary>Two players: France puts its line at column 7 into square (or clicks beside the board, taking as many frames), then the Allies attack it.</summary>
	static Troops[] AttackTheFrenchLine(bool square, params (int, int)[] clicks)
	{
		Start("btn2Players");
		Example.Press("btnFranceTurn");
		Click(7, 11);
		var line = Unit(7, 11);
		if (square) Example.Press("SquareFormationIndicator"); else Driver.Click(100, 300);
		Example.Press("btnAngloAllyTurn");
		// The attacker is looked up before the clicks, because Unit finds units by hex and the
		// attacker moves.
		var attacker = Unit(clicks[0].Item1, clicks[0].Item2);
		foreach (var (column, row) in clicks) Click(column, row);
		return new[] { line, attacker };
	}

	[Fact]
	public void CavalryChargingASquareDealsLessAndTakesMore()
	{
		var open = AttackTheFrenchLine(false, (8, 7), (7, 10), (7, 11));
		var square = AttackTheFrenchLine(true, (8, 7), (7, 10), (7, 11));
		Assert.True(open[0].StrengthValue < square[0].StrengthValue, open[0].StrengthValue + " " + square[0].StrengthValue);
		Assert.True(open[1].StrengthValue > square[1].StrengthValue, open[1].StrengthValue + " " + square[1].StrengthValue);
	}

	[Fact]
	public void FireAtASquareHitsDouble()
	{
		var open = AttackTheFrenchLine(false, (10, 6), (7, 11))[0];
		var square = AttackTheFrenchLine(true, (10, 6), (7, 11))[0];
		// The square must lose double the open loss, give or take one: if the open line lost 10
		// men, the square must lose 19 to 21.
		Assert.InRange(100 - square.StrengthValue, 2 * (100 - open.StrengthValue) - 1, 2 * (100 - open.StrengthValue) + 1);
		Assert.True(open.StrengthValue < 100);
	}
}
