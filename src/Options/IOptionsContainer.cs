using System.Collections.Generic;

namespace Options {

	/// <summary>
	/// IValueProvider{T}
	/// 
	/// Defines basic options item
	/// </summary>
	public interface IValueProvider<T> {
		/// <summary>
		/// Setting the value may be limited by the derived provider contracts.
		/// </summary>
		T Value{get;set;}
	}

	/// <summary>
	/// IToggledValueProvider{T}
	/// 
	/// Defines toggled based options item
	/// </summary>
	public interface IToggledValueProvider<T> : IValueProvider<T> {
		/// <summary>
		/// The list gives the cycle order of a toggled option.
		/// </summary>
		List<T> AllValues {
			get;
		}
	}

	/// <summary>
	/// IRangedValueProvider{T}
	/// 
	/// Defines a ranged based options item
	/// </summary>
	public interface IRangedValueProvider<T> : IValueProvider<T> {
		/// <summary>
		/// Min and Max bound the settable value.
		/// </summary>
		T Min {
			get;
		}

		T Max {
			get;
		}
	}
}
