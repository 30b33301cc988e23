using System;
using System.Collections.Generic;
using UnityEngine;

namespace Nodes
{
	/// <summary>
	/// Holds states and the links between them and keeps one state active. A link is followed when
	/// all its conditions pass, or, when it has none, when its state reports finished.
	/// </summary>
	public class Machine : MonoBehaviour
	{
		private class Link
		{
			public State From;
			public State To;
			public LinkCondition[] Conditions;
		}

		[SerializeField]
		private State startState;

		private readonly List<Link> links = new List<Link>();

		public State Current { get; private set; }

		public State StartState { get { return startState; } set { startState = value; } }

		public void AddLink(State from, State to, LinkCondition condition)
		{
			AddLink(from, to, condition == null ? new LinkCondition[0] : new[] { condition });
		}

		public void AddLink(State from, State to, params LinkCondition[] conditions)
		{
			from.Machine = this;
			to.Machine = this;
			links.Add(new Link { From = from, To = to, Conditions = conditions });
		}

		/// <summary>
		/// Hands the event to the conditions of the active state's links, then follows the first
		/// link that passes.
		/// </summary>
		public void SendEvent(object evt)
		{
			foreach (Link link in links)
			{
				if (link.From == Current)
				{
					Array.ForEach(link.Conditions, condition => condition.OnEvent(evt));
				}
			}
			FollowLinks();
		}

		private void Start()
		{
			if (Current == null && startState != null)
			{
				Enter(startState);
			}
		}

		private void Update()
		{
			FollowLinks();
		}

		private void FollowLinks()
		{
			foreach (Link link in links)
			{
				if (link.From == Current && (link.Conditions.Length == 0 ? Current.IsFinished : Array.TrueForAll(link.Conditions, condition => condition.Passes)))
				{
					Current.Deactivate();
					Enter(link.To);
					return;
				}
			}
		}

		private void Enter(State state)
		{
			Current = state;
			foreach (Link link in links)
			{
				if (link.From == state)
				{
					Array.ForEach(link.Conditions, condition => condition.ResetCondition());
				}
			}
			state.Machine = this;
			state.Activate();
		}
	}
}
