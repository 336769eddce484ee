/*
 * Wraps a device's identity and function objects behind the IDevice interface and forwards setup,
 * user-role changes and termination to the function. Init must run first, because until then both
 * properties return null and SetUserRole or Terminate would dereference a null function.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   internal class Device : IDevice
   {
      private DeviceFunction _deviceFunction;
      private DeviceIdentity _deviceIdentity;

      public IDeviceFunction DeviceFunction
      {
         get { return _deviceFunction; }
      }

      public IDeviceIdentity DeviceIdentity
      {
         get { return _deviceIdentity; }
      }

      internal void Init(DeviceIdentity deviceIdentity, DeviceFunction deviceFunction, IConnectionInfoCollection connectionInfoCollection)
      {
         _deviceIdentity = deviceIdentity;
         _deviceFunction = deviceFunction;

         // Runs after both fields are assigned. The function's combined scope must already exist,
         // because this call casts it and uses it.
         _deviceFunction.CreateIdentificationInformation(deviceIdentity, connectionInfoCollection);
      }

      /// <summary>
      /// Session Factory must set new state in case of command receipt!
      /// </summary>
      internal void SetUserRole(UserRole newUserRole)
      {
         _deviceFunction.SetUserRole(newUserRole);
      }

      internal void Terminate()
      {
         _deviceFunction.Terminate();
      }
   }
}
