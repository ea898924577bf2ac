/*
 * Empty command type, returned in lists by BaseState.OnActionRecived.
 */
namespace SylaVio.AdvEngine
{
	public class AECommand
	{
	}
}
