using System;
using UnityEngine;

/// <summary>
/// A type chosen in the inspector among the subclasses of T, kept as its full name.
/// </summary>
[Serializable]
public class SerializedType<T>
{
	[SerializeField]
	private string typeName;

	public Type SelectedType
	{
		get { return Type.GetType(typeName); }
	}
}
