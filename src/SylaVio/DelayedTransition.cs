/*
 * Transition whose Exit takes one frame and whose Enter waits the given delay in scaled seconds,
 * or one frame when the delay is zero or negative.
 */
using System.Collections;
using UnityEngine;

namespace SylaVio
{
    public class DelayedTransition : IStateTransition
    {
        private float delay;

        public DelayedTransition(float delay)
        {
			this.delay = delay;
        }

        public IEnumerable Exit()
        {
            yield return null;
        }

        public IEnumerable Enter()
        {
			if (this.delay > 0f) {
				yield return new WaitForSeconds(this.delay);
			} else {
				yield return null;
			}
        }

    }
}
