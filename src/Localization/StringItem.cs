using System;
using UnityEngine;

/// <summary>
/// A text shown by a label, worked out each time it is read, with its effect applied.
/// </summary>
public abstract class StringItem : GameLocalizer.LocalizedItem<string>
{
	public enum Effect { NoEffect, ForcedUpper }

	public Effect effect;

	protected StringItem(Effect effect)
	{
		this.effect = effect;
	}

	protected abstract string Text { get; }

	public string Value
	{
		get { return effect == Effect.ForcedUpper ? Text.ToUpperInvariant() : Text; }
	}

	public static explicit operator string(StringItem item)
	{
		return item == null ? null : item.Value;
	}
}

/// <summary>
/// A text that is not translated, such as a number or a player's name.
/// </summary>
public class UnlocalizedStringItem : StringItem
{
	public string text;

	public UnlocalizedStringItem(string text, Effect effect = Effect.NoEffect) : base(effect)
	{
		this.text = text;
	}

	protected override string Text
	{
		get { return text ?? string.Empty; }
	}
}

/// <summary>
/// A text set in the inspector: a localized one when a key is given, else the plain text. Its
/// item is made once, so parameters set on it stay.
/// </summary>
[Serializable]
public class SerializedString
{
	public string LocalizedSheet;
	public string LocalizedKey;
	[SerializeField]
	private string text;
	[SerializeField]
	private StringItem.Effect effect;

	private StringItem item;

	public StringItem value
	{
		get
		{
			if (item == null)
			{
				item = string.IsNullOrEmpty(LocalizedKey)
					? (StringItem)new UnlocalizedStringItem(text, effect)
					: new Localization.LocalizedStringItem(LocalizedSheet, LocalizedKey, effect);
			}
			return item;
		}
	}

	public static implicit operator StringItem(SerializedString serialized)
	{
		return serialized.value;
	}
}
