/*
 * Contract for any object that can be told to jump through one call.
 */
namespace SylaVio
{
	public interface Jumpable 
	{
		void Jump();
	}
}
