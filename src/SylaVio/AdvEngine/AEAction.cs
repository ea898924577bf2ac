/*
 * Empty action type that BaseState.OnActionRecived receives; it has no members.
 */
namespace SylaVio.AdvEngine
{
	public class AEAction
	{
	}
}
