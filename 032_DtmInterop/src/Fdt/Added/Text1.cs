namespace Fdt.Added
{
    /// <summary>
    /// String constants of this assembly whose texts the obfuscator hid; no decoder is present, so
    /// each constant gives its own name.
    /// </summary>
    internal static class Text1
    {
        internal const string intactremark = nameof(intactremark);

        internal const string WildCard = nameof(WildCard);
    }
}
