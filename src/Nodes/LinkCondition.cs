using UnityEngine;

namespace Nodes
{
	/// <summary>
	/// Decides whether a machine may follow a link from its active state.
	/// </summary>
	public abstract class LinkCondition : MonoBehaviour
	{
		protected abstract bool IsValid { get; }

		public bool Passes { get { return IsValid; } }

		/// <summary>
		/// Receives the events sent to the machine while the link's state is active.
		/// </summary>
		public virtual void OnEvent(object evt)
		{
		}

		/// <summary>
		/// Called whenever the link's state is entered.
		/// </summary>
		public virtual void ResetCondition()
		{
		}
	}

	/// <summary>
	/// Passes once an event of the given type has been sent to the machine, or raised through
	/// GameEvents, while the link's state was active.
	/// </summary>
	public class ActiveEventTriggeredCondition<TEvent> : LinkCondition
	{
		private bool triggered;

		protected override bool IsValid { get { return triggered; } }

		public override void OnEvent(object evt)
		{
			triggered |= evt is TEvent;
		}

		private void OnEnable()
		{
			GameEvents.Subscribe<TEvent>(OnGameEvent);
		}

		private void OnDisable()
		{
			GameEvents.Unsubscribe<TEvent>(OnGameEvent);
		}

		private void OnGameEvent(TEvent evt)
		{
			triggered = true;
		}

		public override void ResetCondition()
		{
			triggered = false;
		}
	}
}
