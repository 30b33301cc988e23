namespace UnitTest
{
	/// <summary>
	/// Base class for all temporary unit test.
	/// </summary>
	public abstract class UnitTestBase
	{
		#region INNER: PROPERTIES
		
		private bool _finished;
		private bool _succeeded;
	
		public bool Finished
		{
			get { return _finished; }
			internal set { _finished = value; }
		}
	
		public bool Succeeded
		{
			get { return _succeeded; }
			internal set
			{
				_succeeded = value;
				// Setting a result also marks the test as finished, so a subclass only needs to
				// set Succeeded.
				Finished = true;
			}
		}
		
		#endregion
		#region INNER: IMPLEMENTATION

		/// <summary>
		/// Trigger unit test.
		/// </summary>
		public void Run()
		{
			// reset
			_finished = false;
			// Written through the fields so that resetting does not mark the test as finished.
			_succeeded = false;

			RunImpl();
		}

		/// <summary>
		/// Unit should return it's state asyncrounesly and later trigger the events:
		/// 
		/// Succes: Check that this unit tests succeeded.
		/// Finished: Check that this unit test has finished running.
		/// </summary>
		internal abstract void RunImpl();

		#endregion
	}
}
