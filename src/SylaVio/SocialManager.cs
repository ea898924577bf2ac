/*
 * Connects the game to Google Play Games leaderboards. Init maps each LeaderboardType to a
 * leaderboard id string and activates the Play Games platform. Init has to run first, because
 * every lookup reads the dictionary it creates. Authenticate signs in the local user and caches
 * the outcome in a flag. While that flag is false, score reporting, score loading and leaderboard
 * display all return silently. Lookups use the dictionary indexer, so a type with no entry throws
 * KeyNotFoundException.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace SylaVio
{
	public class SocialManager : FRSingleton<SocialManager>
	{
		/// <summary>
		/// Written only by the sign-in callbacks, so it stays false until one of them reports
		/// success.
		/// </summary>
		private bool authenticated;
		Dictionary<LeaderboardType,string> leaderboards;

		public void Init()
		{
			leaderboards = new Dictionary<LeaderboardType, string>();
			leaderboards.Add(LeaderboardType.BeardyCameTheBottle, "YOUR_LEADERBOARD_ID_1");
			leaderboards.Add(LeaderboardType.BeardyCatchTheBottle, "YOUR_LEADERBOARD_ID_2");

			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate();
		}

		public void Authenticate()
		{
			// Once a success is cached, a second sign-in is skipped; the overload that takes a
			// callback has no such check and always signs in again.
			if(IsAuthenticated())
			{

				return;
			}

			PlayGamesPlatform.Instance.localUser.Authenticate(success => {
				authenticated = success;
			});
		}

		public void Authenticate(Action<bool> callback)
		{
			PlayGamesPlatform.Instance.localUser.Authenticate(success => {
				authenticated = success;
				callback(success);
			});
		}

		public bool IsAuthenticated()
		{
			return authenticated;
		}

		/// <summary>
		/// When signed out, nothing is sent and the callback is never invoked.
		/// </summary>
		public void ReportScore(LeaderbordTypeHolder holder, long value, Action<bool> callback = null)
		{
			if (!IsAuthenticated())
			{
				return;
			}

			LeaderboardType type = holder.GetLeaderboardType ();

			string leaderboardId = leaderboards [type];
		
			PlayGamesPlatform.Instance.ReportScore(value, leaderboardId, callback);
		}

		/// <summary>
		/// Does nothing when signed out, as ReportScore.
		/// </summary>
		public void LoadScores(LeaderboardType type, Action<IScore[]> callback)
		{
			if (!IsAuthenticated())
			{
				return;
			}

			string leaderboardId = leaderboards [type];
			PlayGamesPlatform.Instance.LoadScores(leaderboardId, callback);
		}

		public void ShowLeaderboard(LeaderbordTypeHolder holder)
		{
			LeaderboardType type = holder.GetLeaderboardType ();
			ShowLeaderboard (type);
		}

		public void ShowLeaderboard(LeaderboardType type)
		{
			if (!IsAuthenticated())
			{
				return;
			}

			_ShowLeaderboard (type);
		}

		/// <summary>
		/// Has no sign-in check of its own; its only caller, ShowLeaderboard(LeaderboardType), runs
		/// that check first.
		/// </summary>
		private void _ShowLeaderboard(LeaderboardType type)
		{
			string leaderboardId = leaderboards [type];
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
		}

	}
}
