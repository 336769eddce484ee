using System;

namespace IxmeLix5
{
    /// <summary>New ids in the frame's form "{XXXXXXXX-...}" (upper case).</summary>
    public static partial class clsGuid
    {
        public static string GetGuid() { return GetGuid(false); }

        public static string GetGuid(bool withoutbraces)
        {
            string id = Guid.NewGuid().ToString().ToUpper();
            return withoutbraces ? id : "{" + id + "}";
        }

        public static string RemoveBraces(string guid)
        {
            return (guid ?? "").Trim().TrimStart('{').TrimEnd('}');
        }
    }
}
