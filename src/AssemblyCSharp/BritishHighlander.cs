/*
 * Sets up the Highlander infantry unit: Start writes its stats into the inherited Troops fields,
 * pairing morale 10 with melee 4, the highest melee among the British infantry here.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class BritishHighlander:Troops
    {
        public BritishHighlander()
        {
        }
        // Use this for initialization
        void Start()
        {
            StartStrengthValue = 100;
            StartMoraleValue = 10;
            StartMoveValue = 4;
            weaponrange = 4;
            type = "Infantry";
            RangedAttackValue = 32;
            MeleeValue = 4;
            Side = "AngloAllies";
            // The current strength, morale and movement begin equal to the start values set above.
            StrengthValue = StartStrengthValue;
            MoraleValue = StartMoraleValue;
            MovementValue = StartMoveValue;
            musketcharge = true;
        }
    }
}
