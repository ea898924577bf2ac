/*
 * An item carrying the score it is worth, 1 by default.
 */
using UnityEngine;

namespace SylaVio
{   
    public class ScoreItem : BaseItem
    {
        public int scoreValue = 1;
    }
}
