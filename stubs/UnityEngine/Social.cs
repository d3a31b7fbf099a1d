// Stand-in for the Unity engine: the Social API and its local platform (signs in at once, reports as sent).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Social {
		static ISocialPlatform active;
		public static ISocialPlatform Active { get => active ??= new Local(); set => active = value; }
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
		internal static void Reset() { active = null; }
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class LocalUser : ILocalUser {
		public bool authenticated { get; set; }
		public virtual void Authenticate(Action<bool> callback) {
			authenticated = true;
			callback?.Invoke(true);
		}
	}

	public class Local : ISocialPlatform {
		readonly LocalUser user = new LocalUser();
		public virtual ILocalUser localUser => user;
		public virtual void ReportScore(long score, string board, Action<bool> callback) {
			Console.Out.WriteLine("Social: score " + score + " sent to " + board);
			callback?.Invoke(true);
		}
		public virtual void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Console.Out.WriteLine("Social: achievement " + achievementID + " at " + progress + "%");
			callback?.Invoke(true);
		}
		public virtual void ShowAchievementsUI() { Console.Out.WriteLine("Social: achievements shown"); }
		public virtual void ShowLeaderboardUI() { Console.Out.WriteLine("Social: leaderboard shown"); }
	}
}
