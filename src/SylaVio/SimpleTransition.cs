/*
 * Transition that waits just one frame in both Exit and Enter.
 */
using System.Collections;
using UnityEngine;

namespace SylaVio
{
    public class SimpleTransition : IStateTransition
    {
        public SimpleTransition()
        {

        }

        public IEnumerable Exit()
        {
            yield return null;
        }

        public IEnumerable Enter()
        {
            yield return null;
        }

    }
}
