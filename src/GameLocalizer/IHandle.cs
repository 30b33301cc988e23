/*
 * Contract for a handle that reports validity and an error message, which SetError sets.
 */
namespace GameLocalizer {
	public interface IHandle {
		bool isValid { get; }

		bool hasError { get; }
		string error {get; }

		void SetError(string error);
	}
}
