/*
 * Sets up the Scots Greys cavalry unit: Start writes its stats into the inherited Troops fields,
 * with melee 6 and no ranged attack at range 0.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class BritishScotsGreys:Troops
    {
        public BritishScotsGreys()
        {
        }

        // Use this for initialization
        void Start()
        {
            StartStrengthValue = 50;
            StartMoraleValue = 8;
            StartMoveValue = 7;
            weaponrange = 0;
            type = "Cavalry";
            RangedAttackValue = 0;
            MeleeValue = 6;
            Side = "AngloAllies";
            // The current values start equal to the start values assigned just above.
            StrengthValue = StartStrengthValue;
            MoraleValue = StartMoraleValue;
            MovementValue = StartMoveValue;
            musketcharge = true;
        }
    }
}
