/*
 * Collection of error type descriptions. It is searched either by the full code and additional
 * code pair, or by additional code alone within system or vendor-specific errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{

  [Guid("9693A706-7EF1-47ba-8577-9B7903CB6736")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IErrorTypeInfoCollection : ICollection
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IErrorTypeInfo GetErrorTypeInfo(byte code, byte additionalCode);
    /// <summary>
    /// These two lookups take only the additional code, so the method chosen selects the error
    /// category.
    /// </summary>
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IErrorTypeInfo GetSystemErrorTypeInfo(byte additionalCode);
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IErrorTypeInfo GetVendorSpecificErrorTypeInfo(byte additionalCode);
  }

}
