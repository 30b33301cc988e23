using System;
using System.Collections.Generic;

namespace Options
{
	/// <summary>
	/// One shared instance of each option type, made on first request.
	/// </summary>
	public static class Manager
	{
		private static readonly Dictionary<Type, object> options = new Dictionary<Type, object>();

		public static T Get<T>() where T : new()
		{
			object option;
			if (!options.TryGetValue(typeof(T), out option))
			{
				option = new T();
				options[typeof(T)] = option;
			}
			return (T)option;
		}
	}
}
