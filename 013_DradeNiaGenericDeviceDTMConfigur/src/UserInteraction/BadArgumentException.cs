using System;
using System.Runtime.Serialization;
using DradeNia.GenericDeviceDTM.Configurator.Properties;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
    /// <summary>
    /// Thrown when the command line arguments do not form a valid command.
    /// </summary>
    [Serializable]
    public class BadArgumentException : Exception
    {
        public BadArgumentException()
            : base(Resources.BadCommandArgs)
        {
        }

        protected BadArgumentException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
