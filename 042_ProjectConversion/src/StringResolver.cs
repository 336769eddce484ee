/// <summary>
/// The obfuscator's string accessor. The encrypted string table is not part of this assembly,
/// so the hidden strings stay hidden: the id comes back as text.
/// </summary>
internal static class StringResolver
{
    internal static string ResolveString(int id)
    {
        return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
