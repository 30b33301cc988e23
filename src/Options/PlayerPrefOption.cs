using System;

namespace Options
{
	/// <summary>
	/// An option kept in PlayerPrefs under Identifier: read through OnInitializeValue on first use,
	/// written through OnValueChanged on every change, which is then announced.
	/// </summary>
	public abstract class PlayerPrefOption<T> : IValueProvider<T>
	{
		public event Action onValueChanged = delegate { };

		private bool initialized;
		private T value;

		public abstract string Identifier { get; }

		public T Value
		{
			get
			{
				if (!initialized)
				{
					initialized = true;
					value = OnInitializeValue();
				}
				return value;
			}
			set
			{
				initialized = true;
				this.value = value;
				OnValueChanged(value);
				onValueChanged();
			}
		}

		protected abstract T OnInitializeValue();

		protected abstract void OnValueChanged(T value);
	}
}
