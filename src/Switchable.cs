/*
 * Observable boolean that raises Changed with the new value only when a set actually changes it.
 * It converts implicitly to bool, or to the lowercase string "true" or "false".
 */
using UnityEngine;
using System;

public class Switchable
{
	public event Action<bool> Changed;

	public Switchable( bool active )
	{
		this.active = active;
	}

	public bool Value
	{
		get
		{
			return active;
		}
		set
		{
			bool isChange = ( active != value );
			active = value;
			if ( isChange && Changed != null )
			{
				Changed( active );
			}
		}
	}

	public static implicit operator bool( Switchable a )
	{
		return a.Value;
	}

	public static implicit operator string ( Switchable a )
	{
		return a.Value.ToString().ToLower();
	}
	
	private bool active;
}
