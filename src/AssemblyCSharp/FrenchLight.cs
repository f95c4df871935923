/*
 * Sets up the French light infantry: Start writes its stats into the inherited Troops fields, with
 * movement 6, range 5 and ranged attack 30.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class FrenchLight:Troops
    {
        public FrenchLight()
        {
        }

        // Use this for initialization
        void Start()
        {
            StartStrengthValue = 100;
            StartMoraleValue = 7;
            StartMoveValue = 6;
            weaponrange = 5;
            type = "Infantry";
            RangedAttackValue = 30;
            MeleeValue = 2;
            Side = "France";
            // Current strength, morale and movement start from the values assigned above.
            StrengthValue = StartStrengthValue;
            MoraleValue = StartMoraleValue;
            MovementValue = StartMoveValue;
            musketcharge = true;
        }
    }
}
