using UnityEngine;

/// <summary>
/// Loads scenes and hands back a handle that reads true while the scene is loading.
/// </summary>
public static class SceneLoading
{
	public class Handle
	{
		private readonly AsyncOperation operation;

		public Handle(AsyncOperation operation)
		{
			this.operation = operation;
		}

		public float Progress
		{
			get { return operation.isDone ? 1f : operation.progress; }
		}

		public static implicit operator bool(Handle handle)
		{
			return !handle.operation.isDone;
		}
	}

	public static Handle LoadLevelAdditiveAsync(string sceneName)
	{
		return new Handle(Application.LoadLevelAdditiveAsync(sceneName));
	}
}
