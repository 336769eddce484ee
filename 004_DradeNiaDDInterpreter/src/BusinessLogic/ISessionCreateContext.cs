using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic
{
    /// <summary>
    /// Input to ISessionService.CreateSession: role, language, DD file name and extra settings for
    /// a new session. Members have no PreserveSig, so COM clients see failures as HRESULTs.
    /// </summary>
    [ComVisible(true)]
    [Guid("5DB66AB9-0696-4484-AC4E-1A1AE1DBBF3D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISessionCreateContext
    {
        #region Properties

        /// <summary>
        /// User role for the session.
        /// </summary>
        UserRole UserRole { get; set; }

        /// <summary>
        /// Set the Language Code which should be used by the interpreter.
        /// </summary>
        uint LanguageCode { get; set; }

        /// <summary>
        /// Set the DD FileName
        /// </summary>
        string DDFileName { get; set; }

        /// <summary>
        /// Set the additional string settings
        /// </summary>
        System.Collections.IDictionary AdditionalSettings { get; }

        #endregion
    }
}
