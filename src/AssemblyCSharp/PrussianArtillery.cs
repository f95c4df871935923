/*
 * Defines an AngloAllies artillery unit whose Start sets fixed base stats and then copies them
 * into the current strength, morale and movement.
 */
namespace AssemblyCSharp
{
		public class PrussianArtillery : Troops
		{
		public PrussianArtillery ()
		{


		}
			void Start () {
				StartStrengthValue = 36;
				StartMoraleValue = 3;
				StartMoveValue = 2;
				weaponrange = 20;
				type = "Artillery";
				RangedAttackValue = 75;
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
