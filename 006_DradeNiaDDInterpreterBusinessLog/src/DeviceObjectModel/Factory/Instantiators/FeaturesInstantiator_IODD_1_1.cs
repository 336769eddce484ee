/*
 * Copies the feature flags of an IODD 1.1 device into a Features model. Block parameter
 * transmission and data storage support are always copied. Profile characteristics are set only
 * when the attribute is present. The four access-lock flags are set only when SupportedAccessLocks
 * exists. DeviceFunction.Features must be present.
 */
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    internal class FeaturesInstantiator_IODD_1_1
    {
        public Features InstantiateFeatures(IODevice device)
        {
            var features = new Features();

            var featuresXsd = device.ProfileBody.DeviceFunction.Features;
            features.IsBlockParameterTransmissionSupported = featuresXsd.blockParameter;
            features.IsDataStorageSupported = featuresXsd.dataStorage;
            if (featuresXsd.profileCharacteristic != null)
            {
                features.SetSupportedProfileCharacteristics(featuresXsd.profileCharacteristic);
            }
            // When the element is absent, none of the four lock flags is assigned.
            if(featuresXsd.SupportedAccessLocks != null)
            {
                features.IsParameterAccessLockSupported = featuresXsd.SupportedAccessLocks.parameter;
                features.IsDataStorageAccessLockSupported = featuresXsd.SupportedAccessLocks.dataStorage;
                features.IsLocalParameterizationAccessLockSupported = featuresXsd.SupportedAccessLocks.localParameterization;
                features.IsLocalUserInterfaceAccessLockSupported = featuresXsd.SupportedAccessLocks.localUserInterface;
            }
            return features;
        }
    }
}
