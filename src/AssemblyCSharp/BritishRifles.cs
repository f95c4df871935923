/*
 * Sets up the British rifles unit: Start writes its stats into the inherited Troops fields, giving
 * strength 80 and range 6 but melee only 1.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class BritishRifles:Troops
    {
        public BritishRifles()
        {
        }

        // Use this for initialization
        void Start()
        {
            StartStrengthValue = 80;
            StartMoraleValue = 7;
            StartMoveValue = 6;
            weaponrange = 6;
            type = "Infantry";
            RangedAttackValue = 50;
            MeleeValue = 1;
            Side = "AngloAllies";
            // Current values copy the start values, so they must follow those assignments.
            StrengthValue = StartStrengthValue;
            MoraleValue = StartMoraleValue;
            MovementValue = StartMoveValue;
            musketcharge = true;
        }
    }
}
