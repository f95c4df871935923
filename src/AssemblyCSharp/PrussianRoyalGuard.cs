/*
 * Defines an AngloAllies infantry unit; Start sets base stats, notably morale 10 and melee 5, then
 * seeds current strength, morale and movement.
 */
namespace AssemblyCSharp
{
	public class PrussianRoyalGuard : Troops
		{
		public PrussianRoyalGuard ()
		{
				

		}
			void Start () {
				StartStrengthValue = 100;
				StartMoraleValue = 10;
				StartMoveValue = 4;
				weaponrange = 3;
				type = "Infantry";
				RangedAttackValue = 30;
				MeleeValue = 5;
				Side = "AngloAllies";
				
				// Init values to start
				StrengthValue = StartStrengthValue;
				MoraleValue = StartMoraleValue;
				MovementValue = StartMoveValue;
				musketcharge = true;
			}
	}
}
