/*
 * Sets up the French lancer cavalry: Start writes its stats into the inherited Troops fields; the
 * values match the hussars exactly, movement 10 and melee 5.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class FrenchLancers:Troops
    {
        public FrenchLancers()
        {
        }

        // Use this for initialization
        void Start()
        {
            StartStrengthValue = 50;
            StartMoraleValue = 12;
            StartMoveValue = 10;
            weaponrange = 0;
            type = "Cavalry";
            RangedAttackValue = 0;
            MeleeValue = 5;
            Side = "France";
            // The start values must be set first, since these lines copy them.
            StrengthValue = StartStrengthValue;
            MoraleValue = StartMoraleValue;
            MovementValue = StartMoveValue;
            musketcharge = true;
        }
    }
}
