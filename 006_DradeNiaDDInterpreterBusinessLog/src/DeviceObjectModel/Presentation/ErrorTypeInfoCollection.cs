/*
 * Looks up error type entries by a four-character key built from a code byte and an additional
 * code byte, and returns null when no entry matches.
 */
using System.Collections;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    class ErrorTypeInfoCollection : DictionaryBase<string, ErrorTypeInfo, IErrorTypeInfo, IErrorTypeInfoCollection>, IErrorTypeInfoCollection
    {
        public IErrorTypeInfo GetErrorTypeInfo(byte code, byte additionalCode)
        {
            // Each byte becomes two uppercase hex digits, so code 0x80 with additional code 0x11
            // gives the key "8011", and additional code 5 gives "8005".
            string codedString = code.ToString("X2") + additionalCode.ToString("X2");

            if (ContainsKey(codedString))
            {
                return this[codedString];
            }
            return null;
        }

        public IErrorTypeInfo GetSystemErrorTypeInfo(byte additionalCode)
        {
            return GetErrorTypeInfo(0x80, additionalCode);
        }

        public IErrorTypeInfo GetVendorSpecificErrorTypeInfo(byte additionalCode)
        {
            return GetErrorTypeInfo(0x81, additionalCode);
        }
    }
}
