/*
 * Shared string constants: the node-text markers that ctrlTreeView strips before sorting, registry
 * paths, a window-position file name, a settings name and class-ID strings.
 */
using Microsoft.VisualBasic.CompilerServices;

namespace PWClipboard
{
    [StandardModule]
    internal sealed class modGlobalConsts
    {
        /// <summary>
        /// Prefix marker stripped from node text before sorting.
        /// </summary>
        public const string CCHANGESIGN = "[ * ] ";
        public const string CCONNECTSIGN = " #";
        public const string REG_QUANEVEL = @"Software\QuaneVel\QuaneVel 4.0\";
        /// <summary>
        /// Holds the same path as REG_QUANEVEL.
        /// </summary>
        public const string CREGPATH = @"Software\QuaneVel\QuaneVel 4.0\";
        public const string CWINDOWDEFAULT = "QUANEVELWNDPOS.DEF";
        public const string CSETTINGS = "Settings";
        public const string CCLASSID_DEBUG = "{46C5EE19-4ABC-4da3-AB7D-F4864CDD3C8A}";
        public const string CCLASSID_ADDIN = "{C8BADB3D-FC06-4c8b-9219-7715DD652B6D}";
        public const string CCLASSID_CLIPBOARD_CONTROL = "{9CC55696-5F1F-4144-A5A4-304883C72708}";
    }
}
