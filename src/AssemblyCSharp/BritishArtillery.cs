/*
 * Sets up the British artillery unit: Start writes its fixed stats into the inherited Troops
 * fields, with range 20 and ranged attack 75 but melee 1.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class BritishArtillery:Troops
    {
        public BritishArtillery()
        {
        }

        // Use this for initialization
        void Start()
        {
            StartStrengthValue = 36;
            StartMoraleValue = 3;
            StartMoveValue = 2;
            weaponrange = 20;
            type = "Artillery";
            RangedAttackValue = 75;
            MeleeValue = 1;
            Side = "AngloAllies";
            // Current values are copied from the start values, so the start values must be
            // assigned first.
            StrengthValue = StartStrengthValue;
            MoraleValue = StartMoraleValue;
            MovementValue = StartMoveValue;
            musketcharge = true;
        }
    }
}
