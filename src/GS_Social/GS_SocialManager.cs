/*
 * Reaches leaderboards and achievements through Unity's Social API from one lazily created
 * instance. Sign-in goes ahead only when GS_SocialSetup turns on a service, and every other call
 * also needs the local user to be authenticated. Each result is only logged. Achievements reported
 * at 100 or more are kept in a list, which ResetAchievements reports back to zero and then clears.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GS_Social{
	/// <summary>
	/// Sign-in, leaderboards and achievements through Unity's Social API, for the services that
	/// GS_SocialSetup turns on. With neither on, every call does nothing.
	/// </summary>
	public class GS_SocialManager
	{
		private static GS_SocialManager instance;
		/// <summary>
		/// Held only in memory, so after a restart a reset covers only the achievements completed
		/// in this run.
		/// </summary>
		private List<string> unlocked = new List<string>();

		public static GS_SocialManager Instance
		{
			get {
				if (instance == null) {
					instance = new GS_SocialManager ();
				}
				return instance;
			}
		}

		bool Enabled
		{
			get { return GS_SocialSetup.Instance.usePlayGame || GS_SocialSetup.Instance.useGameCentre; }
		}

		public bool Authenticated
		{
			get { return Enabled && Social.localUser.authenticated; }
		}

		public void Authenticate ()
		{
			if (!Enabled) return;
			Social.localUser.Authenticate (success => Debug.Log ("Authenticated: " + success));
		}

		public void PostToLeaderboard (long score, string leaderboardID)
		{
			if (!Authenticated) return;
			Social.ReportScore (score, leaderboardID, success => Debug.Log ("Score posted: " + success));
		}

		public void UnlockAchievement (string achievementID, double progress)
		{
			if (!Authenticated) return;
			// With progress 100 the id is recorded once, even on repeat reports; progress 50 is
			// sent but not recorded, so a reset leaves partial progress alone.
			if (progress >= 100d && !unlocked.Contains (achievementID)) unlocked.Add (achievementID);
			Social.ReportProgress (achievementID, progress, success => Debug.Log ("Achievement reported: " + success));
		}

		public void ShowAchievementsUI ()
		{
			if (Authenticated) Social.ShowAchievementsUI ();
		}

		public void ShowLeaderboardUI ()
		{
			if (Authenticated) Social.ShowLeaderboardUI ();
		}

		/// <summary>Sets every achievement unlocked here back to no progress.</summary>
		public void ResetAchievements ()
		{
			if (!Authenticated) return;
			foreach (string id in unlocked) {
				Social.ReportProgress (id, 0d, success => Debug.Log ("Achievement reset: " + success));
			}
			unlocked.Clear ();
		}
	}
}
