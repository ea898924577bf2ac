/*
 * Runs one scripted assistant sequence. A subclass's CreateAssistant builds a fresh assistant,
 * which is then handed to the presenter and started. With playOneTine set, a PlayerPrefs key made
 * from name marks the run, so it plays only once while that key exists. For example, name "Intro"
 * uses the key AssistantStrategyIntroPlayed.
 */
using UnityEngine;

namespace SylaVio.Adventure
{
	public abstract class BaseAssistantStrategy : MonoBehaviour, AssistantStrategy {

		public string name;
		public bool playOneTine;
		public AssistantPresenter presenter;

		protected AssistantImpl assistant;

		#region AssistantStrategy implementation

		public string GetName()
		{
			return name;
		}

		public void Execute()
		{
			if (playOneTine && PlayerPrefs.HasKey("AssistantStrategy"+ name +"Played")) {
				return;
			}

			if (playOneTine) {
				// The key is written before the run starts, so a run that is cut short still
				// counts as played.
				PlayerPrefs.SetString("AssistantStrategy"+ name +"Played", "Y");
			}

			CreateAssistant();
			presenter.SetAssistant(assistant);
			presenter.BeginAssist();
		}

		#endregion

		/// <summary>
		/// Fills assistant with the states of one run.
		/// </summary>
		protected abstract void CreateAssistant();
	}
}
