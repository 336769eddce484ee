/*
 * Reads bus protocol info XML in the FDT namespace and turns DescriptiveBusProtocolInfo elements
 * into CategoryDefinition objects. ParseBusCategories walks every such element in a document and
 * takes the category type from its CommunicationCapabilities text. ParseCategoryText uses only the
 * first such element and takes the type the caller passes. Both paths meet in the node-based
 * GetBusProtocolInfoInternal, which reads the BusProtocolID GUID, resolves a display name,
 * collects the physical layers and builds the definition.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using OEMFDTContainer.Runtime.Tools;
using Fdt;
using Fdt.Dtm.Network;
using CategoryType = Fdt.BusCategory.CategoryType;

/// <summary>
/// This class contains functionality to be used to parse the bus information of our old projects
/// </summary>
internal static class BusCategoryParser
{
    #region GetInformation

    /// <summary>
    /// Returns one definition per CommunicationCapabilities element, not one per protocol info
    /// node: a node with two such elements yields two definitions built from the same node, and a
    /// node with none yields one MasterOrGateway definition. Input without any
    /// DescriptiveBusProtocolInfo element gives an empty array, and malformed XML makes LoadXml
    /// throw.
    /// </summary>
    public static CategoryDefinition[] ParseBusCategories(string busProtocolInfoXmlAsString)
    {
        XmlDocument doc = new XmlDocument();
        // A null resolver stops the parser from fetching external DTDs or entities that the XML
        // may reference.
        doc.XmlResolver = null;

        XmlNamespaceManager namespaceManager = new XmlNamespaceManager(doc.NameTable);
        // XPath matches namespaced elements only through a prefix, so the FDT namespace is bound
        // to "a" for every query below; the prefix used inside the XML itself does not matter.
        namespaceManager.AddNamespace("a", Global.XmlNamespace_Fdt);
        doc.LoadXml(busProtocolInfoXmlAsString);

        List<CategoryDefinition> busProtocolInfos = new List<CategoryDefinition>();

        XmlNodeList nodeList = doc.SelectNodes("//a:DescriptiveBusProtocolInfo", namespaceManager);
        if (nodeList != null && nodeList.Count > 0)
        {
            foreach (XmlNode busProtocolInfoNode in nodeList)
            {
                // The ".//" path searches only beneath this node, so each protocol info node sees
                // only its own CommunicationCapabilities elements.
                XmlNodeList innerNodeList = busProtocolInfoNode.SelectNodes(".//a:CommunicationCapabilities", namespaceManager);
                if (innerNodeList != null && innerNodeList.Count > 0)
                {
                    // we have commcaps
                    CategoryType busCategoryType = CategoryType.MasterOrGateway;

                    // busCategoryType is declared outside this loop, so text other than the two
                    // known values keeps the type of the previous element of the same node, or
                    // MasterOrGateway for the first element. For example, "device" followed by
                    // "other" gives two Device definitions.
                    foreach (XmlNode commCapNode in innerNodeList)
                    {
                        // XmlNode.Value is null for element nodes, so the element's text content
                        // is read instead.
                        string value = commCapNode.InnerText.ToLower();
                        // Lowercasing first makes the match ignore case, so "Device" and "DEVICE"
                        // both select Device.
                        switch (value)
                        {
                            case "master_or_gateway":
                                busCategoryType = CategoryType.MasterOrGateway;
                                break;
                            case "device":
                                busCategoryType = CategoryType.Device;
                                break;
                        }

                        busProtocolInfos.Add(GetBusProtocolInfo(busProtocolInfoNode, namespaceManager, busCategoryType));
                    }
                }
                else
                {
                    // we don't have comm caps.. default it to master_or_gateway
                    busProtocolInfos.Add(GetBusProtocolInfo(busProtocolInfoNode, namespaceManager, CategoryType.MasterOrGateway));
                }
            }
        }

        return busProtocolInfos.ToArray();
    }

    /// <summary>
    /// Parses a standalone XML string and uses only the first DescriptiveBusProtocolInfo element
    /// found anywhere in it. Its CommunicationCapabilities are not read; cType alone decides the
    /// category type.
    /// </summary>
    public static CategoryDefinition ParseCategoryText(string xml, CategoryType cType)
    {
        return GetBusProtocolInfoInternal(xml, cType);
    }

    private static CategoryDefinition GetBusProtocolInfo(XmlNode busProtocolInfoRootNode, XmlNamespaceManager namespaceManager, CategoryType categoryType)
    {
        return GetBusProtocolInfoInternal(busProtocolInfoRootNode, namespaceManager, categoryType);
    }

    private static CategoryDefinition GetBusProtocolInfoInternal(string xml, CategoryType categoryType)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        XmlNamespaceManager namespaceManager = new XmlNamespaceManager(doc.NameTable);
        namespaceManager.AddNamespace("a", Global.XmlNamespace_Fdt);
        doc.LoadXml(xml);

        XmlNode busProtocolInfoRootNode = doc.SelectSingleNode(@"//a:DescriptiveBusProtocolInfo", namespaceManager);
        // Throws ArgumentException when no such element exists, so callers get either a definition
        // or an exception, never null.
        if (busProtocolInfoRootNode == null)
            throw new ArgumentException("Root node (DescriptiveBusProtocolInfo) not found!");

        return GetBusProtocolInfoInternal(busProtocolInfoRootNode, namespaceManager, categoryType);
    }

    private static CategoryDefinition GetBusProtocolInfoInternal(XmlNode busProtocolInfoRootNode, XmlNamespaceManager namespaceManager, CategoryType categoryType)
    {
        XmlAttributeCollection attributeCollection = busProtocolInfoRootNode.Attributes;
        if (attributeCollection == null)
            throw new ArgumentException("The bus protocol info xml is missing required attributes!");

        // get busCategory
        string categoryId = attributeCollection["BusProtocolID"].Value;
        // categoryId is the raw BusProtocolID text. It serves both as the lookup key for the
        // display name and, in GetBusCategory, as input to new Guid. The attribute must therefore
        // be present and in a form that Guid accepts, or a FormatException follows.
        string categoryName = GetValidCategoryName(categoryId, attributeCollection);
        BusCategory busCategory = GetBusCategory(categoryId, categoryName, categoryType);

        // get physical layers
        IEnumerable<PhysicalLayer> physicalLayers = GetPhysicalLayers(busProtocolInfoRootNode.SelectNodes("a:PhysicalBusProtocolInfo", namespaceManager));

        // now create the category definition
        return new CategoryDefinition(busCategory, physicalLayers);
    }

    private static BusCategory GetBusCategory(string categoryId, string categoryName, CategoryType categoryType)
    {
        Guid categoryGuid = new Guid(categoryId);
        return new BusCategory(categoryGuid, categoryName, categoryType);
    }

    /// <summary>
    /// The caller's path "a:PhysicalBusProtocolInfo" selects only direct children of the protocol
    /// info node. When none are found, one unknown physical layer is added, so the result is never
    /// empty and CategoryDefinition keeps a non-null layer list for parsed input.
    /// </summary>
    private static IEnumerable<PhysicalLayer> GetPhysicalLayers(XmlNodeList physicalLayerInfos)
    {
        List<PhysicalLayer> physicalLayers = new List<PhysicalLayer>();

        if (physicalLayerInfos != null)
        {
            foreach (XmlNode physicalLayerInfo in physicalLayerInfos)
            {
                PhysicalLayer physicalLayer = GetPhysicalLayer(physicalLayerInfo);
                physicalLayers.Add(physicalLayer);
            }
        }

        if (physicalLayers.Count == 0)
        {
            /* fallback.. physical layer unknown / not defined */
            physicalLayers.Add(PhysicalLayer.CreateUnknownPhysicalLayer());
        }
        return physicalLayers;
    }

    private static PhysicalLayer GetPhysicalLayer(XmlNode physicalBusProtocolInfoNode)
    {
        XmlAttributeCollection attributeCollection = physicalBusProtocolInfoNode.Attributes;

        // PhysicalLayerType is required and must parse as a GUID. Name is optional and becomes an
        // empty string when the attribute is absent.
        string physicalLayerId = attributeCollection["PhysicalLayerType"].Value;
        XmlAttribute optPhysicalLayerName = attributeCollection["Name"];
        string optPhysicalLayerNameValue = optPhysicalLayerName != null ? optPhysicalLayerName.Value : string.Empty;

        return new PhysicalLayer(new Guid(physicalLayerId), optPhysicalLayerNameValue);
    }

    /// <summary>
    /// This method will return a non null string.
    /// </summary>
    /// <param name="busProtocolId"></param>
    /// <param name="attributeCollection"></param>
    /// <returns></returns>
    private static string GetValidCategoryName(string busProtocolId, XmlAttributeCollection attributeCollection)
    {
        // When the resolver hands back the ID itself, the ID is treated as not well known and the
        // name comes from the ApplicationString attribute instead. Any other result is used as the
        // name unchanged.
        string cName = HumanReadableNameResolver.GetWellKnownNameForBusCategory(busProtocolId);
        if (cName == busProtocolId)
        {
            // no well known name found
            // is not a well known bus category, check the application string
            XmlAttribute cNameAttrib = attributeCollection["ApplicationString"];
            // For an ID that is not well known: with ApplicationString="Bus X" the result is "Bus
            // X", and with the attribute missing or empty it is an empty string, never the ID.
            if (cNameAttrib == null || string.IsNullOrEmpty(cNameAttrib.Value))
            {
                // the application string is required to be set
                // return empty string
                cName = String.Empty;
            }

            if (cNameAttrib != null && !string.IsNullOrEmpty(cNameAttrib.Value))
            {
                cName = cNameAttrib.Value;
            }
        }

        return cName;
    }

    #endregion
}
