using SLinq;

namespace Nodes
{
	/// <summary>
	/// Runs the Initializer components below it on entry and is finished when all of them are.
	/// </summary>
	public class InitializerState : State
	{
		private Initializer[] initializers = new Initializer[0];

		public override bool IsFinished
		{
			get { return initializers.All(initializer => initializer.Finished); }
		}

		protected override void OnActivate()
		{
			base.OnActivate();
			initializers = GetComponentsInChildren<Initializer>(true);
			initializers.Foreach(initializer => initializer.Initialize());
		}
	}
}
