/*
 * Defines an AngloAllies infantry unit whose Start sets its base stats, then seeds current
 * strength, morale and movement from them.
 */
namespace AssemblyCSharp
{
		public class PrussianLandwehr : Troops
		{
		public PrussianLandwehr ()
		{
				
		}
			void Start () {
				StartStrengthValue = 100;
				StartMoraleValue = 7;
				StartMoveValue = 6;
				// Range 4 sits between line infantry (3) and rifles (6).
				weaponrange = 4;
				type = "Infantry";
				RangedAttackValue = 36;
				MeleeValue = 2;
				Side = "AngloAllies";
				
				// Init values to start
				StrengthValue = StartStrengthValue;
				MoraleValue = StartMoraleValue;
				MovementValue = StartMoveValue;
				musketcharge = true;
			}
	}
}
