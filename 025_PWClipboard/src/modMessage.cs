/*
 * Builds user-facing message text from a numeric id and shows it. GetMessage looks the id up in
 * the "Errors" section of the given language, and falls back to a built-in German text for id 500.
 * ShowMessage takes the window title from the language, or "QuaneVel" if none is found. If no text
 * exists for the id, it uses a default error text with the number appended. It then merges fstr
 * into the text, formats it, and returns the caller's choice from
 * AsyncActionHelper.ShowMessageBox.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using IxmeLix5;

namespace PWClipboard
{
    [StandardModule]
    internal sealed class modMessage
    {
        public const short MSG_NO_PARAMETER = 500;

        public static Collection NoWarningCol = new Collection();

        public static string GetMessage(clsLanguage mlanguage, short id)
        {
            // Conversion.Str gives a leading space for non-negative numbers, and LTrim removes it,
            // so id 500 becomes the key "500".
            string retval = mlanguage.GetString("Errors", Strings.LTrim(Conversion.Str(id)), "");
            // An empty result means the language has no entry for this id, so the built-in texts
            // are tried.
            if (Operators.CompareString(retval, "", false) == 0)
            {
                switch (id)
                {
                    case MSG_NO_PARAMETER:
                        {
                            retval = "Das Gerät %s hat keine einstellbaren Parameter.";
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
            return retval;
        }

        public static PWID.Enumerations.QuaneVelEnumMessageReturn ShowMessage(clsLanguage mlanguage, PWID.Interfaces.IQuaneVelUIKernel kernel, ref short id, [Optional][DefaultParameterValue(PWID.Enumerations.QuaneVelEnumMessageTypes.MB_OK | PWID.Enumerations.QuaneVelEnumMessageTypes.MB_ICONINFORMATION)] ref PWID.Enumerations.QuaneVelEnumMessageTypes buttons, [Optional][DefaultParameterValue(0L)] ref long helpid, [Optional][DefaultParameterValue("")] ref string fstr)
        {
            string title = mlanguage.GetString("frmMessage", "frmMessage", "QuaneVel");
            string msg = GetMessage(mlanguage, id);
            if (Operators.CompareString(msg, "", false) == 0)
            {
                msg = mlanguage.GetString("Errors", "Default", "Programmfehler! Fehlernummer");
                // Str keeps its leading space here, so id 501 is appended as " 501" after the
                // default text.
                msg = msg + Conversion.Str(id);
            }
            // The built-in text for 500 contains a %s placeholder, and fstr is merged into the
            // message at this step.
            msg = clsStringUtil.FillString(msg, fstr);
            msg = clsStringUtil.FormatString(msg);
            return AsyncActionHelper.ShowMessageBox(kernel, null, msg, title, buttons);
        }
    }
}
