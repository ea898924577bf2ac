/*
 * Interface with no members, kept by BaseState as its command delegate.
 */
namespace SylaVio.AdvEngine
{
	public interface AECommandDelegate
	{
	}
}
