/*
 * A board state that adds no behaviour of its own; its constructor and action handling defer to
 * BaseState.
 */
using System.Collections.Generic;
using SylaVio.AdvEngine;
using UnityEngine;

namespace SylaVio.Adventure
{
	public class BoardStateInitial : BaseState
	{
		public BoardStateInitial (AEInteractiveObject interactiveObject, AECommandDelegate commandDelegate) : 
		base (interactiveObject, commandDelegate)
		{
			
		}

		public override List<AECommand> OnActionRecived (AEAction action)
		{
			// Returns the base state's command list for this action unchanged.
			return base.OnActionRecived (action);
		}

	}
}
