// Stand-in for Google Play Games (PlayGamesPlatform): a local user signs in and achievements are reported on a later frame.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance = new PlayGamesPlatform();

		PlayGamesLocalUser user = new PlayGamesLocalUser();

		public static bool DebugLogEnabled { get; set; }

		/// <summary>Makes this platform the one behind UnityEngine.Social.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser {
			get { return user; }
		}

		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			Debug.Log("[PlayGames] ReportProgress " + id + " " + progress);
			EngineHost.Later(() => callback(true));
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[PlayGames] ShowAchievementsUI");
		}
	}

	/// <summary>The stand-in player: Authenticate always signs in.</summary>
	class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			EngineHost.Later(() => {
				authenticated = true;
				callback(true);
			});
		}
	}
}
