/*
 * Describes one error type by a pair of bytes, code and additional code, with name and description
 * texts and a HasCode flag.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("B0AEDAB2-49D2-4d00-93CA-87799BA0DFE6")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IErrorTypeInfo
  {
    byte AdditionalCode { get; }
    byte Code { get; }
    string DescriptionTxt { get; }
    bool HasCode { get; }
    string NameTxt { get; }
  }

}
