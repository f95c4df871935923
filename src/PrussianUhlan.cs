/*
 * Defines an AngloAllies cavalry unit matching the hussar except for morale 10; Start seeds
 * current strength, morale and movement from base stats.
 */
using AssemblyCSharp;

public class PrussianUhlan : Troops
{
	public PrussianUhlan ()
	{
	}
	
	void Start () {
		StartStrengthValue = 50;
		StartMoraleValue = 10;
		StartMoveValue = 10;
		weaponrange = 0;
		type = "Cavalry";
		RangedAttackValue = 0;
		MeleeValue = 5;
		Side = "AngloAllies";
		
		// Init values to start
		StrengthValue = StartStrengthValue;
		MoraleValue = StartMoraleValue;
		MovementValue = StartMoveValue;
		musketcharge = true;
	}
}
