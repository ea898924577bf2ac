/*
 * Interface with no members, kept by BaseState as its interactive object.
 */
namespace SylaVio.AdvEngine
{
	public interface AEInteractiveObject
	{
	}
}
