/*
 * Defines AngloAllies line infantry: Start assigns base stats, then seeds current strength, morale
 * and movement from those starting values.
 */
namespace AssemblyCSharp
{
		public class PrussianLine : Troops
		{
		public PrussianLine ()
		{
				

		}
			void Start () {
				StartStrengthValue = 100;
				StartMoraleValue = 7;
				StartMoveValue = 4;
				weaponrange = 3;
				type = "Infantry";
				RangedAttackValue = 30;
				MeleeValue = 3;
				Side = "AngloAllies";

				// Init values to start
				StrengthValue = StartStrengthValue;
				MoraleValue = StartMoraleValue;
				MovementValue = StartMoveValue;
				musketcharge = true;
			}
	}
}
