/*
 * Upgrades engineering data saved in the 2.x persistence format to Version400, using the same
 * pattern as the other converters. Each public method wraps its private counterpart, rethrowing
 * any failure as EngineeringDataReadException. The private methods deserialize into a 2.x
 * instance, build the Version400 object and serialize it. The DTM path rebuilds the device type
 * info from stored FDT1 fields, so it needs a runtime frame that also implements
 * IRuntimeFrameFdt1. The project path reads its bytes with the Version300 project type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fdt;
using OEMFDTContainer.Runtime.BackwardCompatible;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Persistence.Version2x;
using OEMFDTContainer.Runtime.Persistence.Version2x.Internal;

namespace OEMFDTContainer.Runtime.Persistence.ProjectConversion
{
    internal sealed class EngineeringDataConverterFromV2X : IEngineeringDataConverter
    {
        private readonly IRuntimeFrame m_runtimeFrame;

        public EngineeringDataConverterFromV2X(IRuntimeFrame runtimeFrame)
        {
            m_runtimeFrame = runtimeFrame;
        }

        #region Implementation of IEngineeringDataConverter

        /// <summary>
        /// Every failure, including a failed cast of the runtime frame, reaches the caller as
        /// EngineeringDataReadException with the original exception inside.
        /// </summary>
        public byte[] ConvertDtmEngineeringData(byte[] data)
        {
            try
            {
                return ConvertDtmEngineeringDataInternal(data);
            }
            catch (Exception e)
            {
                throw new EngineeringDataReadException(null, "Cannot convert DTM V2.0 Engineering Data.", e);
            }
        }

        public byte[] ConvertTopologyNodeEngineeringData(byte[] data)
        {
            try
            {
                return ConvertTopologyNodeEngineeringDataInternal(data);
            }
            catch (Exception e)
            {
                throw new EngineeringDataReadException(null, "Cannot convert Topology Node V2.0 Engineering Data.", e);
            }
        }

        public byte[] ConvertProjectEngineeringData(byte[] data)
        {
            try
            {
                return ConvertProjectEngineeringDataInternal(data);
            }
            catch (Exception e)
            {
                throw new EngineeringDataReadException(null, "Cannot convert Project V2.0 Engineering Data.", e);
            }
        }

        #endregion

        private byte[] ConvertDtmEngineeringDataInternal(byte[] data)
        {
            DtmEngineeringData sourceData = new DtmEngineeringData();
            sourceData.Deserialize(data);

            // A hard cast: a frame without IRuntimeFrameFdt1 throws InvalidCastException here,
            // which the public wrapper then turns into EngineeringDataReadException. The provider
            // is built from the stored DTM type, ProgId, FDT DTM XML info and supported FDT
            // version.
            ITypeInfoProviderFdt1 fdt1Provider =
                ((IRuntimeFrameFdt1)m_runtimeFrame).RuntimeFactoryFdt1.CreateTypeInfoProvider(sourceData.DtmType,
                    sourceData.ProgId, sourceData.FdtDtmXmlInfo,
                    sourceData.SupportedFdtVersion);

            var targetData = new Version400.DtmEngineeringData
            {
                DtmId = sourceData.DtmId,
                XmlParameterTag = sourceData.XmlParameterTag,
                BusAddressesFdt1 = sourceData.DeviceBusAddress,
                DeviceTypeInfo = fdt1Provider
            };

            return targetData.Serialize();
        }

        private byte[] ConvertTopologyNodeEngineeringDataInternal(byte[] data)
        {
            TopologyNodeEngineeringData sourceData = new TopologyNodeEngineeringData();
            sourceData.Deserialize(data);

            Version400.TopologyNodeEngineeringData targetData;
            DtmRuntime.Data.TopologyNodeType nodeType = TopologyNodeTypeMapper.ToDtmTopologyNodeType(sourceData.NodeType);
            // A device node gets a new GUID string as its id, and its old id moves to ChannelId. A
            // channel node keeps its id. The result differs on every run for devices.
            if (nodeType == DtmRuntime.Data.TopologyNodeType.Device)
            {
                targetData = new Version400.TopologyNodeEngineeringData(GuidConverter.GuidToString(Guid.NewGuid()))
                {
                    ChannelId = sourceData.NodeId,
                    ChannelCaption = sourceData.NodeId,
                };
            }
            else
            {
                targetData = new Version400.TopologyNodeEngineeringData(sourceData.NodeId);
            }

            targetData.Type = nodeType;
            // This replaces the caption set in the initializer, so devices keep the source
            // ChannelCaption and not the node id.
            targetData.ChannelCaption = sourceData.ChannelCaption;

            if (sourceData.ChannelIDs != null)
            {
                foreach (string channelId in sourceData.ChannelIDs)
                {
                    targetData.ChannelIDs.Add(channelId);
                    // Each channel id doubles as its label, which keeps ChannelIDs and
                    // ChannelLabels the same length and order.
                    targetData.ChannelLabels.Add(channelId);
                }
            }

            if (sourceData.ChildNodes != null)
            {
                foreach (string childNode in sourceData.ChildNodes)
                {
                    targetData.ChildNodes.Add(childNode);
                }
            }

            if (sourceData.ParentNodes != null)
            {
                foreach (string parentNode in sourceData.ParentNodes)
                {
                    targetData.ParentNodes.Add(parentNode);
                }
            }

            // When the source has no protocols, the target's SupportedProtocols is left at its
            // constructed value.
            if (sourceData.SupportedProtocols != null)
            {
                // Each stored protocol is first turned into a BusCategory with an Undefined
                // category type. GetBusProtocol then keeps only the id and name, so the undefined
                // role has no effect on the result. Select is lazy, so nothing runs until ToArray.
                IEnumerable<BusCategory> causes =
                    sourceData.SupportedProtocols.Select(s => s.Transform(BusCategory.CategoryType.Undefined));
                targetData.SupportedProtocols = causes.Select(TopologyNodeTypeMapper.GetBusProtocol).ToArray();
            }

            return targetData.Serialize();
        }

        private static byte[] ConvertProjectEngineeringDataInternal(byte[] data)
        {
            // 2.x project data shares the Version300 project layout, so it is read with that type.
            Version300.ProjectEngineeringData sourceData = new Version300.ProjectEngineeringData();
            sourceData.Deserialize(data);

            Version400.ProjectEngineeringData targetData = new Version400.ProjectEngineeringData();
            // The icons go to SetData as they are, without the SortedList wrapping the V320 path
            // applies.
            targetData.SetData(sourceData.DeviceIcons, sourceData.RootNodes);

            return targetData.Serialize();
        }
    }
}
