using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
    /// <summary>
    /// One connection as described for a product variant. ProductId is the key used by
    /// IConnectionInfoCollection. ConnectionSymbolFileName is a file name only, with no folder.
    /// </summary>
    [ComVisible(true)]
    [Guid("3282611B-7DE6-4976-AE5F-510DFDD9B1E6")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConnectionInfo
    {
        /// <summary>
        /// Description text of the connection
        /// </summary>
        string DescriptionTxt { get; }

        /// <summary>
        /// VARIANT_ID-attribute of MenuParameterReference
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// CONNECTION_SYMBOL
        /// </summary>
        string ConnectionSymbolFileName { get; }
    }
}
