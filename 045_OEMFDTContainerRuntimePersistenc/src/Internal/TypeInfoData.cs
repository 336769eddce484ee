namespace OEMFDTContainer.Runtime.Persistence.Version400.Internal
{
    using Fdt.Dtm;
    using OEMFDTContainer.DtmRuntime;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This class represents serialized type information.
    /// </summary>
    [DataContract]
    internal class TypeInfoData
        {
        #region Fields

        [DataMember(Name = "d")]
        private string _providerData;

        [DataMember(Name = "v")]
        private int _fdtMajorVersion;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeInfoData"/> class.
        /// </summary>
        public TypeInfoData()
            {
            }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="ITypeInfoProvider"/> for the device type.
        /// </summary>
        public ITypeInfoProvider Provider { get; set; }

        /// <summary>
        /// Gets the FDT version.
        /// </summary>
        public FDTVersion FdtVersion
            {
            // Throws NullReferenceException when Provider is null, as does DtmCategory.
            get => Provider.SupportedFDTVersion;
            }

        /// <summary>
        /// Gets the DTM category.
        /// </summary>
        public DtmCategory DtmCategory
            {
            get => Provider.DTMType;
            }
        #endregion

        #region Methods

        /// <summary>
        /// Prepares the serialization.
        /// </summary>
        public void PreSerialize()
            {
            // A missing provider is saved as an empty string with major version 0, and
            // PostDeserialize reads this back as null.
            _providerData = Provider == null ? string.Empty : Convert.ToBase64String(Provider.Serialize());
            // The major version is passed to DeserializeTypeInfoProvider on load, together with
            // the provider bytes.
            _fdtMajorVersion = Provider == null ? 0 : FdtVersion.Major;
            }

        /// <summary>
        /// Does the work after the deserialization.
        /// </summary>
        /// <param name="iocContainer">The <see cref="IIocContainer"/>.</param>
        public void PostDeserialize(IIocContainer iocContainer)
            {
            if (string.IsNullOrEmpty(_providerData))
                {
                // There is no provider data in older project files.
                Provider = null;
                return;
                }

            var dtmRuntimeFactoryFrameScope = iocContainer.Resolve<IDtmRuntimeFactoryFrameScope>();
            Provider = dtmRuntimeFactoryFrameScope.DeserializeTypeInfoProvider(Convert.FromBase64String(_providerData),
                                                                               _fdtMajorVersion);
            }

        #endregion
        }
    }
