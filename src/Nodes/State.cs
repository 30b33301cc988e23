using UnityEngine;

namespace Nodes
{
	/// <summary>
	/// A node of a Machine; exactly one state of a machine is active at a time.
	/// </summary>
	public class State : MonoBehaviour
	{
		public Machine Machine { get; set; }

		public bool IsActive { get; private set; }

		/// <summary>
		/// A state that reports finished lets its machine follow a link that has no condition.
		/// </summary>
		public virtual bool IsFinished { get { return false; } }

		public void Activate()
		{
			IsActive = true;
			OnActivate();
		}

		public void Deactivate()
		{
			IsActive = false;
			OnDeactivate();
		}

		protected virtual void OnActivate()
		{
		}

		protected virtual void OnDeactivate()
		{
		}
	}
}
