using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
        /// <summary>
        /// Represents message box button.
        /// </summary>
        [ComVisible(true)]
        [Guid("0C8128F3-2542-4a85-9780-3D7EBBDBD876")]
        public enum MessageBoxButton
        {
            /// <summary>
            /// Only Button "OK" is shown.
            /// </summary>
            Ok = 0,
            /// <summary>
            /// Button "OK" and "Cancel" is shown.
            /// </summary>
            OkCancel = 1,
            /// <summary>
            /// Button "Abort", "Retry" and "Ignore" is shown.
            /// </summary>
            AbortRetryIgnore = 2,
            /// <summary>
            /// Button "Yes", "No", "Cancel" is shown.
            /// </summary>
            YesNoCancel = 3,
            /// <summary>
            /// Button "Yes", "No" is shown.
            /// </summary>
            YesNo = 4,
            /// <summary>
            /// Button "Retry" and "Cancel" is shown.
            /// </summary>
            RetryCancel = 5,
            // Other spellings of the members above.
            Abort = AbortRetryIgnore,
            OK = Ok,
            OKCancel = OkCancel
        }

        /// <summary>
        /// Represents message box default result.
        /// </summary>
        [ComVisible(true)]
        [Guid("5C2F8534-0253-4845-B6B7-0C1CA05C6EE6")]
        public enum MessageBoxDefaultResult
        {
            /// <summary>
            /// Button "OK" has the focus by default.
            /// </summary>
            Ok = 0,
            /// <summary>
            /// Button "Cancel" has the focus by default.
            /// </summary>
            Cancel = 1,
            /// <summary>
            /// Button "Abort" has the focus by default.
            /// </summary>
            Abort = 2,
            /// <summary>
            /// Button "Retry" has the focus by default.
            /// </summary>
            Retry = 3,
            /// <summary>
            /// Button "Ignore" has the focus by default.
            /// </summary>
            Ignore = 4,
            /// <summary>
            /// Button "Yes" has the focus by default.
            /// </summary>
            Yes = 5,
            /// <summary>
            /// Button "No" has the focus by default.
            /// </summary>
            No = 6,
            None = 7,
            // Other spellings of the members above.
            OK = Ok
        }

        /// <summary>
        /// Represents message box result.
        /// </summary>
        [ComVisible(true)]
        [Guid("E42A966A-5E3C-4bfa-9139-12E150E0BB46")]
        public enum MessageBoxResult
        {
            /// <summary>
            /// No choice made.
            /// </summary>
            None = 0,
            /// <summary>
            /// Button "OK" was pressed.
            /// </summary>
            Ok = 1,
            /// <summary>
            /// Button "Cancel" was pressed.
            /// </summary>
            Cancel = 2,
            /// <summary>
            /// Button "Abort" was pressed.
            /// </summary>
            Abort = 3,
            /// <summary>
            /// Button "Retry" was pressed.
            /// </summary>
            Retry = 4,
            /// <summary>
            /// Button "Ignore" was pressed.
            /// </summary>
            Ignore = 5,
            /// <summary>
            /// Button "Yes" was pressed.
            /// </summary>
            Yes = 6,
            /// <summary>
            /// Button "No" was pressed.
            /// </summary>
            No = 7,
            // Other spellings of the members above.
            OK = Ok
        }

        /// <summary>
        /// Represents message box icon.
        /// </summary>
        [ComVisible(true)]
        [Guid("069E186A-C4CD-4c89-BEEE-0852252D5534")]
        public enum MessageBoxType
        {
            /// <summary>
            /// Nothing is shown.
            /// </summary>
            None = 0,
            /// <summary>
            /// Question mark is shown.
            /// </summary>
            Question = 1,
            /// <summary>
            /// Exclamation mark is shown.
            /// </summary>
            Exclamation = 2,
            /// <summary>
            /// Information mark is shown.
            /// </summary>
            Information = 3,
            /// <summary>
            /// Stop mark is shown.
            /// </summary>
            Stop = 4,
            YesNoCancel,
            // Other spellings of the members above.
            Confirmation = Question,
            Error = Stop,
            Info = Information,
            Notification = Information,
            Warning = Exclamation
        }
    
}
