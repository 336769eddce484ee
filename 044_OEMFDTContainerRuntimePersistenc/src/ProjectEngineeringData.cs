using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using OEMFDTContainer.Runtime.Exceptions;

namespace OEMFDTContainer.Runtime.Persistence.Version300
{
    /// <summary>
    ///   Engineering data for containers.
    /// </summary>
    public sealed class ProjectEngineeringData : EngineeringDataBase
    {
        #region Construction

        /// <summary>
        ///   Initializes a new instance of the <see cref="ProjectEngineeringData"/> class.
        /// </summary>
        public ProjectEngineeringData()
        {
            this.RootNodes = new List<string>();
            this.DeviceIcons = new SortedList();
        }

        #endregion

        SortedList m_DeviceIcons;


        /// <summary>
        ///   Gets or sets the loaded device icons.
        /// </summary>
        /// <value>
        ///   The key(string) points to the network node id. The value is the DtmIcon.
        /// </value>
        public SortedList DeviceIcons
        {
            get { return this.m_DeviceIcons; }
            private set
            {
                this.m_DeviceIcons = value;
            }
        }

        IList<string> m_RootNodes;

        /// <summary>
        ///   Gets or sets the root nodes of the topology.
        /// </summary>
        public IList<string> RootNodes
        {
            get { return this.m_RootNodes; }
            private set { this.m_RootNodes = value; }
        }

        #region Serialization and Deserialization

        // <summary>
        //   Serializes this object.
        // </summary>
        // <param name="formatter">The <see cref="IFormatter"/>.</param>
        // <param name="stream">The <see cref="Stream"/>.</param>
        protected override void Serialize(IFormatter formatter, Stream stream)
        {
            throw new InvalidOperationException("Outdated code version to write a new version.");
        }

        // <summary>
        //   Deserializes this object.
        // </summary>
        // <param name="formatter">The <see cref="IFormatter"/>.</param>
        // <param name="stream">The <see cref="Stream"/>.</param>
        protected override void Deserialize(IFormatter formatter, Stream stream)
        {
            int version =  (int)formatter.Deserialize(stream);
            if (version > 2)
            {
                string strMesage = string.Format(CultureInfo.InvariantCulture, ResourceStrings.GetProjectVersionMessage(), 2, version);
                throw new EngineeringDataReadException(null, strMesage);
            }

            if (version >= 2)
            {
                // The old format contains the assembly qualified type names. This is unnecessary and will cause problems with serveral assemblies (dtm + container). 
                version = (int)formatter.Deserialize(stream);
                if (version != 1)
                {
                    string strMessage = string.Format(CultureInfo.InvariantCulture, ResourceStrings.GetVersionMismatchMessage(), 1, version);
                    throw new EngineeringDataReadException(null, strMessage);
                }

                var oldSelector = formatter.SurrogateSelector;
                this.DeviceIcons = (SortedList)formatter.Deserialize(stream);
                formatter.SurrogateSelector = oldSelector;
            }

            version = (int)formatter.Deserialize(stream);
            if (version != 1)
            {
                string strMessage = string.Format(CultureInfo.InvariantCulture, ResourceStrings.GetRootNodesVersionMessage(), 1, version);
                throw new EngineeringDataReadException(null, strMessage);
            }
            
            StringCollection namespaceCoversions =  (StringCollection)formatter.Deserialize(stream);

            RootNodes = new List<string>();
            foreach (string nodeId in namespaceCoversions)
            {
                RootNodes.Add(nodeId);
            }
        }

        #endregion

    }
}
