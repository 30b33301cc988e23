using System;

/// <summary>
/// Reads the parameters the game was started with, given as name=value.
/// </summary>
public static class ParameterGetter
{
    public static string GetParameter(string name, string defaultValue)
    {
        foreach (string argument in Environment.GetCommandLineArgs())
        {
            if (argument.StartsWith(name + "="))
            {
                return argument.Substring(name.Length + 1);
            }
        }
        return defaultValue;
    }
}
