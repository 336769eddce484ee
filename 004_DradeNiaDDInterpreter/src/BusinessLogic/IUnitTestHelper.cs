/*
 * Gives COM clients read-only access to an ISessionCreateContext.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic
{
    [ComVisible(true)]
    [Guid("444EDCCA-C55C-4393-86D5-239C609628EC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUnitTestHelper
    {
        #region Properties

        /// <summary>
        /// The property cannot be set, but the returned context's UserRole, LanguageCode and
        /// DDFileName can.
        /// </summary>
        ISessionCreateContext SessionCreateContext { get; }

        #endregion
    }
}
