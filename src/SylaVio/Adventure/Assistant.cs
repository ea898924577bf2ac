/*
 * Sets dialog text, steps through states, and exposes skip and start commands and the current
 * state reactively.
 */
using UniRx;

namespace SylaVio.Adventure
{
	public interface Assistant
	{
		void SetDialogText(string value);
		ReactiveCommand GetSkipStateCommand();
		ReactiveCommand GetStartCommand();
		ReactiveProperty<IState> GetCurrentStateProperty();
		void SetNextState();
	}
}
