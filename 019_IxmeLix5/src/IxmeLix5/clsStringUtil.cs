using System;
using System.Net;
using IxmeLix.Language.Classes;

namespace IxmeLix5
{
    public static partial class clsStringUtil
    {
        /// <summary>Returns the text before the first separator and removes it (and the separator) from text; without a separator the whole text.</summary>
        public static string NextString(ref string text, string separator)
        {
            string part = "";
            NextString(ref text, separator, ref part);
            return part;
        }

        /// <summary>As NextString(ref, sep); also hands the part back in part. False when text was already empty.</summary>
        public static bool NextString(ref string text, string separator, ref string part)
        {
            if (string.IsNullOrEmpty(text))
            {
                text = "";
                part = "";
                return false;
            }
            int pos = text.IndexOf(separator, StringComparison.Ordinal);
            if (pos < 0)
            {
                part = text;
                text = "";
            }
            else
            {
                part = text.Substring(0, pos);
                text = text.Substring(pos + separator.Length);
            }
            return true;
        }

        /// <summary>Fills the placeholders %s1, %s2 ... (the language classes' rule), then a bare %s with the first value.</summary>
        public static string FillString(string text, params string[] filllist)
        {
            text = Language.FillString(text ?? "", filllist);
            return filllist != null && filllist.Length > 0 ? text.Replace("%s", filllist[0]) : text;
        }

        /// <summary>Turns the escapes \n and \t of a stored text into line breaks and tabs.</summary>
        public static string FormatString(string text)
        {
            return (text ?? "").Replace("\\n", Environment.NewLine).Replace("\\t", "\t");
        }

        public static string ResolveString(string text, string placeholder, string value)
        {
            return (text ?? "").Replace(placeholder, value ?? "");
        }

        public static string AnsiToHtml(string text)
        {
            return WebUtility.HtmlEncode(text ?? "");
        }
    }
}
