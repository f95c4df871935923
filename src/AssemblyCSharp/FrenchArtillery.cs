/*
 * Sets up the French artillery unit: Start writes its stats into the inherited Troops fields,
 * matching the British guns' range but with ranged attack 92 and movement 4.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class FrenchArtillery:Troops
    {
        public FrenchArtillery()
        {
        }

        // Use this for initialization
        void Start()
        {
            StartStrengthValue = 36;
            StartMoraleValue = 3;
            StartMoveValue = 4;
            weaponrange = 20;
            type = "Artillery";
            RangedAttackValue = 92;
            MeleeValue = 1;
            Side = "France";
            // Current strength, morale and movement are copied only after the start values exist.
            StrengthValue = StartStrengthValue;
            MoraleValue = StartMoraleValue;
            MovementValue = StartMoveValue;
            musketcharge = true;
        }
    }
}
