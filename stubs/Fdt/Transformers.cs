// Stand-in for the FDT 2.x .NET common components' schema transformers (Fdt.Transformers): they
// turn a DTM's FDT 1.2 parameter XML into FDT 2 data types and back. A protocol's transformer
// assembly names its transformer classes with [TransformerType]. This stand-in reads and writes
// a plain ParameterClass document whose sections hold the data types as data contracts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Fdt.Dtm;
using Fdt.Dtm.Channels;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

namespace Fdt.Transformers
{
    public partial class DtmParameterSchemaTransformer
    {
        private static readonly XNamespace Ns = "http://fdt.stand-in/ParameterClass";

        public virtual void CreateDatatypesFromParameterXml(string parameterXml, out DeviceTypeInfo deviceTypeInfo, out bool deviceMissingFromPdk,
            out ModificationInDtm modificationInDtm, out ModificationInDevice? modificationInDevice, ref NetworkDataInfo networkDataInfo,
            ref AddressInfo addressInfo, out List<Guid> activeProtocols)
        {
            XElement root;
            try
            {
                root = XElement.Parse(parameterXml);
            }
            catch (XmlException e)
            {
                throw new FdtXmlTransformationException("The parameter XML is not well formed.", e);
            }

            if (root.Name != Ns + "ParameterClass")
            {
                throw new FdtXmlTransformationException("The parameter XML has no ParameterClass root.");
            }

            deviceTypeInfo = Read<DeviceTypeInfo>(root);
            deviceMissingFromPdk = deviceTypeInfo == null;
            modificationInDtm = Read<ModificationInDtm>(root);
            var deviceModification = (string)root.Attribute("modificationInDevice");
            modificationInDevice = deviceModification == null ? null : (ModificationInDevice)Enum.Parse(typeof(ModificationInDevice), deviceModification);
            networkDataInfo = Read<NetworkDataInfo>(root) ?? networkDataInfo;
            addressInfo = Read<AddressInfo>(root) ?? addressInfo;
            activeProtocols = root.Elements(Ns + "ActiveProtocol").Select(p => new Guid((string)p.Attribute("id"))).ToList();
        }

        public virtual string CreateParameterXml(DeviceTypeInfo deviceTypeInfo, ModificationInDtm modificationInDtm, ModificationInDevice? modificationInDevice,
            ProcessDataInfo processDataInfo, CommunicationChannelInfo channelInfo, NetworkDataInfo networkDataInfo, AddressInfo addressInfo,
            string systemGuiLabel, List<Guid> activeProtocols)
        {
            var root = new XElement(Ns + "ParameterClass", new XAttribute("systemGuiLabel", systemGuiLabel ?? string.Empty));
            if (modificationInDevice.HasValue)
            {
                root.Add(new XAttribute("modificationInDevice", modificationInDevice.Value));
            }

            foreach (var section in new object[] { deviceTypeInfo, modificationInDtm, processDataInfo, channelInfo, networkDataInfo, addressInfo }.Where(s => s != null))
            {
                root.Add(Write(section));
            }

            root.Add((activeProtocols ?? new List<Guid>()).Select(p => new XElement(Ns + "ActiveProtocol", new XAttribute("id", p))));
            return root.ToString(SaveOptions.DisableFormatting);
        }

        private static XElement Write(object section)
        {
            var element = new XElement(Ns + section.GetType().Name);
            using (var writer = element.CreateWriter())
            {
                new DataContractSerializer(section.GetType()).WriteObject(writer, section);
            }

            return element;
        }

        private static T Read<T>(XElement root) where T : class
        {
            var content = root.Element(Ns + typeof(T).Name)?.Elements().FirstOrDefault();
            if (content == null)
            {
                return null;
            }

            using (var reader = content.CreateReader())
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }
    }

    public partial class FdtChannelParameterSchemaTransformer
    {
    }

    public partial class FdtCommunicationSchemaTransformer
    {
    }

    /// <summary>Names the transformer classes of a protocol's transformer assembly.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public partial class TransformerTypeAttribute : Attribute
    {
        public TransformerTypeAttribute(Type dtmParameterSchemaTransformerType, Type fdtChannelParameterSchemaTransformerType, Type fdtCommunicationSchemaTransformerType)
        {
            DtmParameterSchemaTransformerType = dtmParameterSchemaTransformerType;
            FdtChannelParameterSchemaTransformerType = fdtChannelParameterSchemaTransformerType;
            FdtCommunicationSchemaTransformerType = fdtCommunicationSchemaTransformerType;
        }

        public Type DtmParameterSchemaTransformerType { get; }

        public Type FdtChannelParameterSchemaTransformerType { get; }

        public Type FdtCommunicationSchemaTransformerType { get; }
    }

    [Serializable]
    public partial class FdtXmlTransformationException : Exceptions.FdtException
    {
        public FdtXmlTransformationException(string message) : base(message)
        {
        }

        public FdtXmlTransformationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected FdtXmlTransformationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
