/*
 * Holds one error type's name and description resource keys together with its code bytes, and
 * resolves the keys to text through the injected language service. A separate flag records whether
 * Code was ever assigned, so a code of zero can be told apart from no code at all.
 */
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    class ErrorTypeInfo : IErrorTypeInfo
    {
        public string DescriptionKey { get; set; }
        public string NameKey { get; set; }

        public byte AdditionalCode { get;  internal set; }

        private byte _code;
        /// <summary>
        /// This is set only by the Code setter, so HasCode becomes true even when the value written
        /// is 0.
        /// </summary>
        private bool _codeSet;
        public byte Code
        {
            get
            {
                return _code;
            }
            internal set
            {
                _codeSet = true;
                _code = value;
            }
        }

        private readonly ILanguageService _languageService;
        public ErrorTypeInfo(ILanguageService languageService)
        {
            _languageService = languageService;
        }

        public string DescriptionTxt
        {
            get
            {
                // When the key is null or empty, the getter returns an empty string without
                // calling the language service.
                if (string.IsNullOrEmpty(DescriptionKey))
                {
                    return string.Empty;
                }
                return _languageService.GetText(DescriptionKey);
            }
        }

        public bool HasCode
        {
            get
            {
                return _codeSet;
            }
        }

        public string NameTxt
        {
            get
            {
                if (string.IsNullOrEmpty(NameKey))
                {
                    return string.Empty;
                }
                return _languageService.GetText(NameKey);
            }
        }
    }
}
