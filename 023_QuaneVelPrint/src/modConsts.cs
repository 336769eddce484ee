/*
 * Settings path constants; the print path nests beneath the general one.
 */
namespace QuaneVel.Print
{
    internal static class modConsts
    {
        public const string CSETTINGS = "Settings";
        public const string CPRINTSETTINGS = "Settings\\Print";
    }
}
