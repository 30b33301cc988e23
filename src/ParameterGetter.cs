/// <summary>
/// Reads the parameters the host started the game with, given as name=value (in a browser, those
/// of the page's address).
/// </summary>
public static class ParameterGetter
{
    public static string[] Parameters = new string[0];

    public static string GetParameter(string name, string defaultValue)
    {
        foreach (string parameter in Parameters)
        {
            if (parameter.StartsWith(name + "="))
            {
                return parameter.Substring(name.Length + 1);
            }
        }
        return defaultValue;
    }
}
