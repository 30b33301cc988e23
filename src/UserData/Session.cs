using System;
using UnityEngine;

namespace UserData
{
	/// <summary>
	/// A player's sign-in with a social platform: active while it holds the signed-in user.
	/// </summary>
	public abstract class Session
	{
		/// <summary>
		/// True while an open or close is waiting for the platform.
		/// </summary>
		public bool IsBusy { get; protected set; }

		public bool IsActive { get { return User != null; } }

		public SocialUser User { get; protected set; }

		/// <summary>
		/// Signs in, asking the player if the platform needs to.
		/// </summary>
		public abstract void Open (Action<WebError> callback);

		/// <summary>
		/// Signs in only where the platform still holds a sign-in, without asking the player.
		/// </summary>
		public abstract void TryOpen (Action<WebError> callback);

		public abstract void Close (Action<WebError> callback);

		protected void Log (string message)
		{
			Debug.Log (string.Format ("[{0}] {1}", GetType ().Name, message));
		}
	}
}

namespace UserData.Result
{
}
