using System;

namespace Nodes
{
	/// <summary>
	/// Names the group a node class is listed under.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class ClassificationAttribute : Attribute
	{
		public readonly string Group;

		public ClassificationAttribute(string group)
		{
			Group = group;
		}
	}
}
