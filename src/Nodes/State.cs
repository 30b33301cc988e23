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
		/// A link with no condition is followed once its state is finished; a state that does no
		/// work of its own is finished at once.
		/// </summary>
		public virtual bool IsFinished { get { return true; } }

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
