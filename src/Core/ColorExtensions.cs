using System.Globalization;
using UnityEngine;

/// <summary>
/// Colours read from hex strings.
/// </summary>
public static class ColorExtensions
{
	/// <summary>
	/// The colour of "RRGGBB" or "RRGGBBAA", with or without a leading "#"; the fallback when the
	/// string is missing or can't be read.
	/// </summary>
	public static Color FromHex(Color fallback, string hex)
	{
		string digits = hex == null ? string.Empty : hex.TrimStart('#');
		uint value;
		if ((digits.Length != 6 && digits.Length != 8) || !uint.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
		{
			return fallback;
		}
		if (digits.Length == 6)
		{
			value = value << 8 | 0xFF;
		}
		return new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
	}
}
