/*
 * Base state that holds an interactive object and a command delegate for subclasses. By default
 * any action yields a new empty command list, never null.
 */
using System.Collections.Generic;

namespace SylaVio.AdvEngine
{
	public class BaseState
	{
		protected AEInteractiveObject interactiveObject;
		protected AECommandDelegate commandDelegate;

		public BaseState(AEInteractiveObject interactiveObject, AECommandDelegate commandDelegate)
		{
			this.interactiveObject = interactiveObject;
			this.commandDelegate = commandDelegate;
		}

		public virtual List<AECommand> OnActionRecived(AEAction action)
		{
			return new List<AECommand>();
		}
	}
}
