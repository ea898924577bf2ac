using UnityEngine;

namespace SylaVio.Adventure
{
	public class AssistantTalkStrategy : BaseAssistantStrategy
	{
		public AssistantTalkData[] data;

		/// <summary>
		/// The hidden state is pushed first so the presenter pops it as the initial state. Talks
		/// follow in array order. Each run gets a new assistant, so a strategy played more than
		/// once has all its talks again.
		/// </summary>
		protected override void CreateAssistant () {
			assistant = new AssistantImpl();
			assistant.PushState(new HiddenAssistantState(assistant, presenter.gameObject));	
			foreach (var talk in data)
			{
				assistant.PushState(new TalkAssistantState(talk, assistant, presenter.gameObject));
			}
		}
	}
}
