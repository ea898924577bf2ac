/*
 * A named step that the caller runs through Execute.
 */
namespace SylaVio.Adventure
{
	public interface AssistantStrategy
	{
		string GetName();
		void Execute();
	}
}
