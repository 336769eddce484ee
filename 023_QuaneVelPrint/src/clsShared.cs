/*
 * Holds three static references to system information, language and kernel objects, shared
 * process-wide; each is null until assigned.
 */
using PWID.Interfaces;
using IxmeLix5;


namespace QuaneVel.Print
{
    public class clsShared   
    {
        public static IQuaneVelSystemInformation QuaneVelSystemInformation;
        public static clsLanguage MainLanguage;
        public static IQuaneVelKernel SOLRIREL;
    }
}
