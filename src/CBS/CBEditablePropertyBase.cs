namespace CBS
{
	/// <summary>
	/// A property of a celestial body's look that the customizer edits with a slider.
	/// </summary>
	public abstract class CBEditablePropertyBase
	{
		public SerializedString Description;

		public abstract void SetValue(float value);
	}
}
