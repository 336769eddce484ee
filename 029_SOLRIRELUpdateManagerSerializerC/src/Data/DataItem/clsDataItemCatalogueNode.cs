/*
 * Holds a catalogue node in serializable form, filled either by the XmlSerializer or by copying a
 * live IQuaneVelCatalogueNode. Plain text fields become attributes. The required and supported
 * protocols, and any device type identification results, become child items of the three
 * registered types. The bitmap and icon cannot be serialized as objects, so byte-array properties
 * stand in for them in the XML and convert to and from the image objects on every get and set.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using PWID.Interfaces;
using PWID.Classes;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemCatalogueNode : clsDataItemBase
    {
        #region Private Fields
        public const string CELEMENT_NAME = "CATALOGUENODE";
        /// <summary>
        /// Child elements this node accepts, shared by all instances.
        /// </summary>
        private static Dictionary<string, clsSupportedType> m_SupportedTypeList;
        #endregion Private Fields

        #region Protected Methods

        static clsDataItemCatalogueNode()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add(clsDataItemRequiredProtocol.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemRequiredProtocol)));
            m_SupportedTypeList.Add(clsDataItemSupportedProtocol.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemSupportedProtocol)));
            m_SupportedTypeList.Add(clsDataItemDeviceTypeInformation.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemDeviceTypeInformation)));
        }

        public clsDataItemCatalogueNode()
            : base(m_SupportedTypeList)
        {
            // DeviceTypeId is marked XmlIgnore, so the serializer skips it; this call registers it
            // with the base class as a raw property under the DEVICETYPEID name instead.
            AddRawProperty("DeviceTypeId", "DEVICETYPEID", "DeviceTypeId");
            // Required node
            ProgId = "";
            // ProgId and DtmRootPath have no DefaultValue, so starting them empty makes the
            // serializer always write both attributes, even with empty text; a null value would
            // drop them.
            DtmRootPath = "";
        }

        /// <summary>
        /// Copies a live node; this() runs first, so the raw property and the required attributes
        /// are set before the copied values overwrite them.
        /// </summary>
        public clsDataItemCatalogueNode(IQuaneVelCatalogueNode catnod) : this()
        {
            Description = catnod.Description;
            DeviceBitmap = catnod.DeviceBitmap;
            DeviceTypeId = GetXmlStartElement(catnod.DeviceTypeId);
            DeviceTypeVersion = catnod.DeviceTypeVersion;
            DeviceTypeVersionDate = catnod.DeviceTypeVersionDate;
            DTMVersion = catnod.DTMVersion;
            DTMVersionDate = catnod.DTMVersionDate;
            DTMId = catnod.DTMId;
            Group = catnod.Group;
            Icon = catnod.Icon;
            Name = catnod.Name;
            ProgId = catnod.ProgId;
            DtmRootPath = catnod.DtmRootPath;
            SpecVersion = catnod.SpecVersion;
            Vendor = catnod.Vendor;

            foreach (QuaneVelProtocol suppprot in catnod.SupportedProtocols)
            {
                AddItem(new clsDataItemSupportedProtocol(suppprot));
            }

            foreach (QuaneVelProtocol reqprot in catnod.RequiredProtocols)
            {
                AddItem(new clsDataItemRequiredProtocol(reqprot));
            }

            // Identification data is fetched only when the node also implements
            // IQuaneVelCatalogueNodeInfo, once for each required protocol.
            IQuaneVelCatalogueNodeInfo catnodinfo = catnod as IQuaneVelCatalogueNodeInfo;
            if (catnodinfo != null)
            {
                foreach (QuaneVelProtocol reqprot in catnod.RequiredProtocols)
                {
                    // Each Begin call is followed at once by its End call, so the constructor
                    // waits for each result in turn. A null async result, an exception from the
                    // End call or a null result each leave that protocol without a
                    // clsDataItemDeviceTypeInformation child; the exception is only logged.
                    IAsyncResult ar = catnodinfo.BeginGetIdentificationInformation(clsGuid.GetGuid(), reqprot.Id);
                    object identresult = null;
                    if (ar != null)
                    {
                        try
                        {
                            identresult = catnodinfo.EndGetIdentificationInformation(ar);
                        }
                        catch (Exception ex)
                        {
                            PWDebug.ShowData(PWDebug.L1, "GetIdentificationInformation Exception: " + ex.Message);
                        }
                    }

                    if (identresult != null)
                    {
                        AddItem(new clsDataItemDeviceTypeInformation(reqprot.Id, identresult));
                    }
                }
            }
        }
        #endregion Protected Methods

        #region XML Properties
        /// <summary>
        /// Attributes marked DefaultValue("") are left out of the XML while their value is empty.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string Name { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string DTMId { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string Description { get; set; }

        /// <summary>
        /// Do not Serialize
        /// </summary>
        [XmlIgnore]
        [DefaultValue(null)]
        public Bitmap DeviceBitmap { get; set; }

        #region Serialization Helpers

        /// <summary>
        /// Stands in for DeviceBitmap in the XML as a DEVICEBITMAP element of BMP bytes; while
        /// DeviceBitmap is null the getter returns null and the element is left out.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("DEVICEBITMAP")]
        public byte[] DeviceBitmapSerialized
        {
            get
            {
                // Transform into byte

                if (DeviceBitmap != null)
                {
                    using (var bitmapstream = new MemoryStream())
                    {
                        DeviceBitmap.Save(bitmapstream, ImageFormat.Bmp);
                        return bitmapstream.ToArray();
                    }
                }
                else
                {
                    return null;
                }
            }

            set
            {
                if (value == null)
                {
                    DeviceBitmap = null;
                }
                else
                {
                    using (var bitmapstream = new MemoryStream(value))
                    using (var streambitmap = new Bitmap(bitmapstream))
                    {
                        // The bitmap is copied because a Bitmap built from a stream needs that
                        // stream for its whole life; the copy lets both the stream and the
                        // temporary bitmap be disposed here.
                        DeviceBitmap = new Bitmap(streambitmap);
                    }
                }
            }
        }

        #endregion Serialization Helpers

        [XmlIgnore]
        [XmlElement("DEVICETYPEID")]
        public string DeviceTypeId { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string DeviceTypeVersion { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string DeviceTypeVersionDate { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string DTMVersion { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string DTMVersionDate { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string Group { get; set; }

        /// <summary>
        /// Do not Serialize
        /// </summary>
        [XmlIgnore]
        [DefaultValue(null)]
        public Icon Icon { get; set; }

        #region Serialization Helpers

        /// <summary>
        /// Reads icons stored under the element name Icon. The getter always returns null, so
        /// saving only writes the ICON element below. If a document holds both elements, the one
        /// the serializer reads last sets Icon.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("Icon")]
        public byte[] IconSerializedOld
        {
            get
            {
                return null;
            }

            set
            {
                if (value == null)
                {
                    Icon = null;
                }
                else
                {
                    using (var iconstream = new MemoryStream(value))
                    {
                        Icon = new Icon(iconstream);
                    }
                }
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("ICON")]
        public byte[] IconSerialized
        {
            get
            {
                if (Icon != null)
                {
                    using (var iconstream = new MemoryStream())
                    {
                        // Icon.Save writes the icon in its icon-file form, which the setter reads
                        // back through the Icon stream constructor.
                        Icon.Save(iconstream);
                        return iconstream.ToArray();
                    }
                }
                else
                {
                    return null;
                }
            }

            set
            {
                if (value == null)
                {
                    Icon = null;
                }
                else
                {
                    using (var iconstream = new MemoryStream(value))
                    {
                        Icon = new Icon(iconstream);
                    }
                }
            }
        }

        #endregion Serialization Helpers

        #region required node
        [XmlAttribute]
        public string ProgId { get; set; }

        [XmlAttribute]
        public string DtmRootPath { get; set; }

        #endregion required node

        #region optional node
        [XmlAttribute]
        [DefaultValue("")]
        public string SpecVersion { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string Vendor { get; set; }

        #endregion optional node

        #endregion XML Properties
    }
}
