using System;
using System.Globalization;
using System.Runtime.Serialization;
using DradeNia.GenericDeviceDTM.Configurator.Properties;

namespace DradeNia.GenericDeviceDTM.Configurator.Utilities
{
    /// <summary>
    /// This exception is thrown when an required app.config setting that can not be found.
    /// </summary>
    [Serializable]
    public class SettingNotFoundException : Exception
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SettingNotFoundException"/>.
        /// </summary>
        public SettingNotFoundException()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SettingNotFoundException"/>.
        /// </summary>
        /// <param name="attribute">The missing attribute in the app.config file.</param>
        public SettingNotFoundException(string attribute)
            : base(string.Format(CultureInfo.CurrentCulture, Resources.SettingNotFound, attribute))
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SettingNotFoundException"/>.
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="innerException">Inner exception that may have caused in the first place.</param>
        public SettingNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SettingNotFoundException"/>.
        /// </summary>
        /// <param name="serializationInfo">Serialization information.</param>
        /// <param name="streamingContext">Streaming context.</param>
        protected SettingNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
