/*
 * Sets up the British light dragoons: Start writes cavalry stats into the inherited Troops fields,
 * with no ranged attack or range and movement 8.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class BritishLightDragoons:Troops
    {
        public BritishLightDragoons()
        {
        }

        // Use this for initialization
        void Start()
        {
            StartStrengthValue = 50;
            StartMoraleValue = 12;
            StartMoveValue = 8;
            weaponrange = 0;
            type = "Cavalry";
            RangedAttackValue = 0;
            MeleeValue = 5;
            Side = "AngloAllies";
            // These assignments depend on the start values above, so moving them earlier would
            // copy stale values.
            StrengthValue = StartStrengthValue;
            MoraleValue = StartMoraleValue;
            MovementValue = StartMoveValue;
            musketcharge = true;
        }
    }
}
