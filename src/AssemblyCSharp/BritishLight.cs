/*
 * Sets up the British light infantry unit: Start writes its stats into the inherited Troops
 * fields, giving movement 6 and ranged attack 36 at range 4.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class BritishLight:Troops
    {
        public BritishLight()
        {
        }

        // Use this for initialization
        void Start()
        {
            StartStrengthValue = 100;
            StartMoraleValue = 7;
            StartMoveValue = 6;
            weaponrange = 4;
            type = "Infantry";
            RangedAttackValue = 36;
            MeleeValue = 2;
            Side = "AngloAllies";
            // Current values take the start values here, so this copy must come after them.
            StrengthValue = StartStrengthValue;
            MoraleValue = StartMoraleValue;
            MovementValue = StartMoveValue;
            musketcharge = true;
        }
    }
}
