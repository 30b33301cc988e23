using SLinq;

namespace Nodes
{
	/// <summary>
	/// Shows its screen (the loading screen) and runs the Initializer components below it on entry; it
	/// is finished when all of them are.
	/// </summary>
	public class InitializerState : SceneState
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
