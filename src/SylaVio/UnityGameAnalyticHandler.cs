/*
 * Sends session, screen and gameplay events to Unity Analytics as custom events. StartSession is
 * sent on start and on resume, StopSession on pause and on quit, and the same pair can also be
 * sent by direct calls.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

namespace SylaVio
{
	public class UnityGameAnalyticHandler : MonoBehaviour, GameAnalyticHandler
	{
		void Start()
		{
			Analytics.CustomEvent("StartSession");
		}
	
		void OnApplicationPause(bool pauseStatus) 
		{
			if (pauseStatus) {
	        	Analytics.CustomEvent("StopSession");
			} else {
				Analytics.CustomEvent("StartSession");
			}
		}
	
		void OnApplicationQuit()
		{
			Analytics.CustomEvent("StopSession");
		}

		public void StartSession()
		{
			Analytics.CustomEvent("StartSession");
		}

		public void EndSession()
		{
			Analytics.CustomEvent("StopSession");
		}

		public void LogScreen(string screenName)
		{
			// Each screen becomes its own event name, "Screen: " plus screenName.
			Analytics.CustomEvent("Screen: "+screenName);	
		}

		public void LogEvent (string category, string action, string description, long value)
		{
			// action is the event name; category, description and value go in as parameters under
			// fixed keys, so renaming a key moves its data under a new name.
			Analytics.CustomEvent(action, new Dictionary<string, object>() {
				{"Category", category},
				{"Desctiption", description},
				{"Value", value}
				});
		}
	}
}
