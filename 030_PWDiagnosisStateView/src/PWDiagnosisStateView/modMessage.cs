using System;
using IxmeLix5;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWDiagnosisStateView
{
    public class modMessage
    {
        public const int MSG_REMOVE_NODE = 501;

        /// <summary>
        /// Never returns empty. A missing entry falls back to built-in text for MSG_REMOVE_NODE,
        /// otherwise to "Unknown message id" plus the id, e.g. "Unknown message id 42".
        /// </summary>
        public static string GetMessage(clsLanguage mlanuguage, int id)
        {
            string erg = "";
            erg = mlanuguage.GetString("Errors", id.ToString(), "");

            // in case of missing language stuff in language file
            if (erg == "" && id == MSG_REMOVE_NODE)
            {
                erg = "Remove node <%s>?";
            }

            if (erg == "")
            {
                erg = "Unknown message id " + id.ToString();
            }
            return erg;
        }

        public static QuaneVelEnumMessageReturn ShowMessage(clsLanguage mlanguage, IQuaneVelUIKernel kernel, Int32 id, QuaneVelEnumMessageTypes buttons, string fstr)
        {
            string title;
            string mstr;

            // ...(string section, string keyname, string DefAnswer)
            title = mlanguage.GetString("frmMessage", "frmMessage", "QuaneVel");
            mstr = GetMessage(mlanguage, id);

            // Fill the text; this return modified text and no Ref is needed;
            mstr = clsStringUtil.FillString(mstr, fstr);
            // Formatting runs after filling, so the text inserted from fstr is formatted as well.
            mstr = clsStringUtil.FormatString(mstr);

            // Show the message box
            return AsyncActionHelper.ShowMessageBox(kernel , null , mstr, title, buttons);
        }
    }
}
