// Stand-in for the Unity engine's social platform interfaces (Game Center); the local user stays signed out unless set.
using System;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter {
	// Game Center is not on this platform: sign-in and reports fail unless a test sets the user authenticated.
	public class GameCenterPlatform : ISocialPlatform {
		class LocalUser : ILocalUser {
			internal bool signedIn;
			public bool authenticated { get { return signedIn; } }
			public void Authenticate(Action<bool> callback) { callback(signedIn); }
		}
		readonly LocalUser user = new LocalUser();
		public bool authenticated { get { return user.signedIn; } set { user.signedIn = value; } }
		public ILocalUser localUser { get { return user; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(user.signedIn); }
		public void ReportScore(long score, string board, Action<bool> callback) { callback(user.signedIn); }
	}
}
