/*
 * A COM-visible, untyped collection of connection infos that can also be looked up by product id.
 */
using System.Runtime.InteropServices;
using System.Collections;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
    /// <summary>
    /// Count and enumeration come from ICollection. The indexer key matches
    /// IConnectionInfo.ProductId.
    /// </summary>
    [ComVisible(true)]
    [Guid("7408D046-E39A-42a4-A6A8-79F686BA0611")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConnectionInfoCollection : ICollection
    {
        /// <summary>
        /// variant_id-attribute of MenuParameterReference
        /// </summary>
        IConnectionInfo this[string productId_] { get; }
    }
}
