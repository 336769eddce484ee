/*
 * Device function model built on the shared DeviceModel base. The constructor converts the session
 * infrastructure into the base's device-model infrastructure and starts with default Features.
 * CreateCombinedScope must run before CreateIdentificationInformation or SetUserRole, since both
 * cast the base's combined scope to DeviceFunctionScope. Identification info is kept twice: here
 * without a product-ID variable, and in the scope with one.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   using BasicComponents.BasicDeviceModel;
   using Presentation;

   internal class DeviceFunction : DeviceModel, IDeviceFunction
   {
      private DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.DeviceIdentificationInfo _deviceIdentificationInfo;

      private readonly ISessionInfrastructure _sessionInfrastructure;

      public DeviceFunction(ISessionInfrastructure sessionInfrastructure)
         : base(InfrastructureMapper.Map(sessionInfrastructure))
      {
         _sessionInfrastructure = sessionInfrastructure;

         // The default features report every flag false and hold no profile characteristics until
         // SetFeatures replaces the instance.
         Features = new Features();
      }

      public DeviceFunctionScope CreateCombinedScope()
      {
         var deviceFunctionScope = new DeviceFunctionScope(_sessionInfrastructure, Infrastructure, "CombinedData");
         // Registers the scope as the base model's combined scope under the id "CombinedData",
         // which the CombinedScope property and the casts below read back.
         base.CombinedScope = deviceFunctionScope;
         return deviceFunctionScope;
      }

      /// <summary>
      /// Kind of mapper!
      /// </summary>
      public void CreateIdentificationInformation(IDeviceIdentity deviceIdentity, IConnectionInfoCollection connectionInfoCollection)
      {
         string ddFileName = _sessionInfrastructure.DDFileName;
         string ddFileParentFolderPath = _sessionInfrastructure.DDFileParentFolderPath;
         // Passes null for the product-ID variable, while the scope's version called next resolves
         // it from its own variables.
         _deviceIdentificationInfo = new DeviceIdentificationInfo(deviceIdentity, ddFileName, ddFileParentFolderPath, null, connectionInfoCollection);

         ((DeviceFunctionScope)CombinedScope).CreateIdentificationInformation(deviceIdentity, connectionInfoCollection);
      }

      public IDeviceFunctionScope CombinedScope
      {
         get { return (IDeviceFunctionScope)base.CombinedScope; }
      }

      public IDeviceIdentificationInfo DeviceIdentificationInfo
      {
         get { return _deviceIdentificationInfo; }
      }

      public IFeatures Features { get; private set; }

      internal void SetFeatures(IFeatures features)
      {
         Features = features;
      }

      /// <summary>
      /// Session Factory must set new state in case of command receipt!
      /// </summary>
      internal void SetUserRole(UserRole newUserRole)
      {
         ((DeviceFunctionScope)(CombinedScope)).SetUserRole(newUserRole);
      }


      internal void Terminate()
      {
         UnregisterCombinedScopeForPersistence();
      }
   }
}
