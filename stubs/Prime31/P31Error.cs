// Stand-in for Prime31's P31Error: the message and code of a failed plugin call.
namespace Prime31
{
	public class P31Error
	{
		public string message;
		public int code;

		public P31Error(string message)
		{
			this.message = message;
		}
	}
}
