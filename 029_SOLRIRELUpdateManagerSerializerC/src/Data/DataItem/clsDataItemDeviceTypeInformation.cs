/*
 * Stores one protocol's device type identification result in a form the XML file can hold. A
 * string result is kept as XML text. Any other object is written with DataContractSerializer, and
 * the names of the types involved are kept in TypeList. DeviceTypeInformationType records which
 * form was used, and GetData reads it to choose how to return Data.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemDeviceTypeInformation : clsDataItemBase
    {
        #region Private Fields
        public const string CELEMENT_NAME = "DEVICETYPEINFORMATION";
        #endregion Private Fields

        #region Protected Methods

        public clsDataItemDeviceTypeInformation()
            : base()
        {
            // Data is XmlIgnore for the serializer and is registered with the base class as a raw
            // property instead.
            AddRawProperty("Data", null, null);
            DeviceTypeInformationType = enumDeviceTypeInformationType.UNKNOWN;
        }

        public clsDataItemDeviceTypeInformation(string protocolid, object data)
            : this()
        {
            ProtocolId = protocolid;
            // With null data the item keeps UNKNOWN and gets no Data or TypeList.
            if (data != null)
            {
                if (data is string)
                {
                    DeviceTypeInformationType = enumDeviceTypeInformationType.FDT12_XML;
                    Data = GetXmlStartElement((string)data);
                }
                else
                {
                    // FDT21 CollectionInfo
                    string serializeddata = null;
                    // Known types for the serializer are the object's own type plus each distinct
                    // runtime type found by enumerating it; for a list holding A and B items the
                    // list is [list type, A, B].
                    List<Type> typelist = new List<Type>();
                    using (var ms = new MemoryStream())
                    {
                        // The reader shares the memory stream, so the position must go back to 0
                        // after writing, otherwise ReadToEnd would return nothing.
                        using (var sr = new StreamReader(ms))
                        {
                            IEnumerable dataasenumerable = data as IEnumerable;

                            typelist.Add(data.GetType());
                            if (dataasenumerable != null)
                            {
                                foreach (object item in dataasenumerable)
                                {
                                    Type itemtype = item.GetType();
                                    if (!typelist.Contains(itemtype))
                                    {
                                        typelist.Add(itemtype);
                                    }
                                }                                
                            }

                            DataContractSerializer ser = new DataContractSerializer(data.GetType(), typelist);
                            ser.WriteObject(ms, data);
                            ms.Position = 0;
                            serializeddata = sr.ReadToEnd();
                        }
                    }

                    DeviceTypeInformationType = enumDeviceTypeInformationType.FDT2_COLLECTION;
                    Data = GetXmlStartElement(serializeddata);
                    // Type.ToString gives the full type name, so TypeList holds names such as
                    // System.String, written as one Type element each.
                    TypeList = new List<string>();
                    foreach (Type item in typelist)
                    {
                        TypeList.Add(item.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// For FDT12_XML this returns the stored XML text; for UNKNOWN it returns null.
        /// </summary>
        public object GetData()
        {
            object deserializeddata = null;
            switch (DeviceTypeInformationType)
            {
                case enumDeviceTypeInformationType.FDT12_XML:
                    deserializeddata = Data;
                    break;

                case enumDeviceTypeInformationType.FDT2_COLLECTION:
                    List<Type> typelist = new List<Type>();
                    if (TypeList != null)
                    {
                        foreach (string t in TypeList)
                        {
                            typelist.Add(Type.GetType(t));
                        }
                    }

                    break;
            }

            return deserializeddata;
        }

        #endregion Protected Methods

        #region XML Properties
        [XmlAttribute]
        [DefaultValue("")]
        public string ProtocolId { get; set; }

        /// <summary>
        /// There is no DefaultValue, so the attribute is always written, UNKNOWN included.
        /// </summary>
        [XmlAttribute]
        public enumDeviceTypeInformationType DeviceTypeInformationType { get; set; }

        [XmlElement("Type")]
        public List<string> TypeList { get; set; }

        [XmlIgnore]
        public string Data { get; set; }

        #endregion XML Properties
    }
}
