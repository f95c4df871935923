/*
 * Sets up the British line infantry unit: Start writes its stats into the inherited Troops fields,
 * with range 4, ranged attack 30 and melee 3.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class BritishLine:Troops
    {
        public BritishLine()
        {
        }

        // Use this for initialization
        void Start()
        {
            StartStrengthValue = 100;
            StartMoraleValue = 7;
            StartMoveValue = 4;
            weaponrange = 4;
            type = "Infantry";
            RangedAttackValue = 30;
            MeleeValue = 3;
            Side = "AngloAllies";
            // Strength, morale and movement begin at their start values, which must already be
            // set.
            StrengthValue = StartStrengthValue;
            MoraleValue = StartMoraleValue;
            MovementValue = StartMoveValue;
            musketcharge = true;
        }
    }
}
