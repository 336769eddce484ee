namespace Fdt.ClrExtension.Common.Messages
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Wrapper class to encapsulate transport messages. Serialize / Deserialization messages using different serializer to avoid possible security issue.
    /// </summary>
    /// <remarks>NetDTM surrogates can have a complete .NET 4 enabled environment and this unexpected type can send.</remarks>
    [Serializable]
    public sealed class TransporterEnvelope
    {
        private readonly string _messageType;
        private readonly string _messageData;
        private readonly BinaryManager _binaryManager;

        /// <summary>
        /// Creates the transport message.
        /// </summary>
        /// <param name="messageType">The message type as string.</param>
        /// <param name="messageData">The serialized message as xml.</param>
        /// <param name="binaryManager">The serialized BinaryManager object.</param>
        private TransporterEnvelope(string messageType, string messageData, BinaryManager binaryManager)
        {
            _messageType = messageType;
            _messageData = messageData;
            _binaryManager = binaryManager;
        }

        /// <summary>
        /// Packaging a transporter message to its serializable form.
        /// </summary>
        /// <param name="transporterMessage">The transporter message to be serialized.</param>
        /// <returns>serialized message</returns>
        public static TransporterEnvelope Package(TransporterMessage transporterMessage)
        {
            if(transporterMessage == null)
            {
                throw new ArgumentNullException("transporterMessage");
            }

            BinaryManager binaryManager = null;
            // Saves binary data if applicable
            IBinaryProvider binaryProvider = transporterMessage as IBinaryProvider;
            if(binaryProvider != null)
            {
                binaryManager = new BinaryManager();
                binaryProvider.SaveBinary(binaryManager);
            }

            // Serializes message
            var serializer = new DataContractSerializer(transporterMessage.GetType());
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb))
            {
                serializer.WriteObject(writer, transporterMessage);
            }
            return new TransporterEnvelope(transporterMessage.GetType().AssemblyQualifiedName, sb.ToString(), binaryManager);
        }

        /// <summary>
        /// Deserializes transporter message.
        /// </summary>
        /// <returns>a transporter message we can use in our code.</returns>
        public TransporterMessage Unpackage()
        {
            var serializer = new DataContractSerializer(OEMFDTContainer.Runtime.Utilities.Fdt3.TypeParser.GetType(_messageType));
            TransporterMessage message;
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(_messageData);
                using (var reader = XmlReader.Create(stringReader))
                {
                    stringReader = null;
                    message = (TransporterMessage)serializer.ReadObject(reader);
                }
            }
            finally
            {
                if (stringReader != null)
                {
                    stringReader.Dispose();
                }
            }

            // Deserializes binary data saver if available
            IBinaryProvider binaryProvider = message as IBinaryProvider;
            if (binaryProvider != null)
            {
                binaryProvider.LoadBinary(_binaryManager);
            }
            return message;
        }
    }
}
