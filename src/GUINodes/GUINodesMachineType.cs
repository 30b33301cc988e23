/*
 * Kinds of GUI node machine: main, popup, account and pause.
 */
namespace GUINodes {
	public enum GUINodesMachineType {
		MAIN,
		POPUP,
		ACCOUNT,
		PAUSE,
	}
}
