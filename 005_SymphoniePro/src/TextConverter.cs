/// <summary>
/// Text clean-up before a value goes into a fixed-length frame field or a device name.
/// </summary>
internal static class TextConverter
{
    /// <summary>Null becomes empty; surrounding blanks are dropped.</summary>
    internal static string Normalize(string text)
    {
        return (text ?? string.Empty).Trim();
    }

    /// <summary>The destination part of a device name, cleaned like Normalize.</summary>
    internal static string NormalizeDestination(string text)
    {
        return Normalize(text);
    }
}
