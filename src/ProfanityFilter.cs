using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Masks the words of a list with asterisks, in any letter case. The list is the text asset
/// ProfanityFilter in Resources, one word a line; a filter not loaded from Resources masks nothing.
/// </summary>
public class ProfanityFilter
{
	public enum Status
	{
		Loading,
		Ready
	}

	private const string RESOURCE_NAME = "ProfanityFilter";

	private string[] words = new string[0];

	public Status status { get; private set; }

	public ProfanityFilter(bool loadFromResources)
	{
		if (loadFromResources)
		{
			TextAsset list = Resources.Load<TextAsset>(RESOURCE_NAME);
			words = list.text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
		}
		status = Status.Ready;
	}

	public string FilterInput(string input)
	{
		foreach (string word in words)
		{
			input = Regex.Replace(input, Regex.Escape(word.Trim()), new string('*', word.Trim().Length), RegexOptions.IgnoreCase);
		}
		return input;
	}
}
