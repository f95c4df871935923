/*
 * Defines an AngloAllies infantry unit with lower starting strength (80) but range 6; Start sets
 * base stats, then seeds current values from them.
 */
namespace AssemblyCSharp
{
	public class PrussianRifles : Troops
		{
		public PrussianRifles ()
		{
				

		}
			void Start () {
				StartStrengthValue = 80;
				StartMoraleValue = 7;
				StartMoveValue = 6;
				weaponrange = 6;
				type = "Infantry";
				RangedAttackValue = 40;
				MeleeValue = 1;
				Side = "AngloAllies";

				// Init values to start
				StrengthValue = StartStrengthValue;
				MoraleValue = StartMoraleValue;
				MovementValue = StartMoveValue;
				musketcharge = true;
			}
	}
}
