// Stand-in for the Google Play Games plug-in: a social platform that signs in at once, and the types src's delegates name.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : Local {
		public static PlayGamesPlatform Activate() {
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public void SignOut() {
			((LocalUser)localUser).authenticated = false;
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer {
	public class Invitation { }
	public class TurnBasedMatch { }
}
