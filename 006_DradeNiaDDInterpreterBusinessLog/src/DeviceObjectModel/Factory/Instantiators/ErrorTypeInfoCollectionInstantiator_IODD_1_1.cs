/*
 * Builds the error type lookup for an IODD 1.1 device by merging the standard error types from the
 * standard definitions with the device's own error types. Standard entries get Code 128 and device
 * entries get Code 129. Both kinds are stored under a key made of the code and the additional
 * code, each written as two-digit uppercase hexadecimal. Standard types are added first, then the
 * device list, which may be missing entirely.
 */
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    internal class ErrorTypeInfoCollectionInstantiator_IODD_1_1
    {
        private readonly ISessionInfrastructure _sessionInfrastructure;
        
        public ErrorTypeInfoCollectionInstantiator_IODD_1_1(ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;

        }

        internal ErrorTypeInfoCollection Instantiate(IODevice deviceToInstantiate, IODDStandardDefinitionsT standardDefinitions)
        {
            var errorTypeInfoCollection = new ErrorTypeInfoCollection();

            InstantiateAllStandardErrorTypes(errorTypeInfoCollection, standardDefinitions);

            ErrorTypeCollectionT errorlist = GetErrorTypeCollection(deviceToInstantiate);
            // A device with no ErrorTypeCollection, or with one that has no ErrorType list, yields
            // only the standard entries.
            if ((errorlist != null) && (errorlist.ErrorType != null))
            {
                    foreach (ErrorType129T errorType in errorlist.ErrorType)
                    {
                        ErrorTypeInfo errorTypeInfo = InstantiateErrorType(errorType);
                        // Key example: Code 129 and AdditionalCode 0x11 give "81" + "11" = "8111".
                        // Because the codes differ, standard and device keys stay apart even when
                        // the additional codes are equal.
                        errorTypeInfoCollection.Add(errorTypeInfo.Code.ToString("X2") + errorTypeInfo.AdditionalCode.ToString("X2"), errorTypeInfo);
                    }
            }

            return errorTypeInfoCollection;
        }

        private static ErrorTypeCollectionT GetErrorTypeCollection(IODevice ioDevice)
        {
            // Returns null when the device function declares no error type collection, a case that
            // Instantiate checks for.
            return ioDevice.ProfileBody.DeviceFunction.ErrorTypeCollection;
        }

        private void InstantiateAllStandardErrorTypes(ErrorTypeInfoCollection errorTypeInfoCollection, IODDStandardDefinitionsT standardDefinitions)
        {
            foreach (ErrorType128T errorType in standardDefinitions.ErrorTypeCollection.ErrorType)
            {
                var errorTypeInfo = new ErrorTypeInfo(_sessionInfrastructure.LanguageService)
                                        {Code = 128, AdditionalCode = errorType.additionalCode, NameKey = errorType.Name.textId};

                // Standard entries always get a name key, but get a description key only when both
                // Description and its textId are present.
                if ((errorType.Description != null) && (errorType.Description.textId != null))
                {
                    errorTypeInfo.DescriptionKey = errorType.Description.textId;
                }

                errorTypeInfoCollection.Add(errorTypeInfo.Code.ToString("X2") + errorTypeInfo.AdditionalCode.ToString("X2"), errorTypeInfo);
            }
        }

        private ErrorTypeInfo InstantiateErrorType(ErrorTypeT errorTypeT)
        {
            var errorTypeInfo = new ErrorTypeInfo(_sessionInfrastructure.LanguageService) {Code = 129, AdditionalCode = errorTypeT.additionalCode};
            if (errorTypeT.Name != null)
            {
                errorTypeInfo.NameKey = errorTypeT.Name.textId;
            }
            if (errorTypeT.Description != null)
            {
                errorTypeInfo.DescriptionKey = errorTypeT.Description.textId;
            }
            return errorTypeInfo;
        }
    }
}
