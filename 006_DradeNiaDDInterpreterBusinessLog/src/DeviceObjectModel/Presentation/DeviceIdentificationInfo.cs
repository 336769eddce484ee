/*
 * Wraps a device identity, adding the description file name and folder and tracking which product
 * variant is selected. Most identity properties forward to the wrapped IDeviceIdentity. The
 * selected variant and connection info are looked up by a product id. That id comes from a string
 * variable kept current through its ValueChanged event, or, when no variable is given and exactly
 * one variant is defined, from that variant. Each change of the product id variable raises
 * DeviceVariantChanged so listeners can re-read the selection.
 */
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using System;
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    // Implementaton of marker interface IDeviceIdentity (holder object for IDeviceIdentity).
    // Is used for holding additional information to Device Identity. 
    internal class DeviceIdentificationInfo : IDeviceIdentificationInfo, IDeviceIdentity
    {
        private readonly IConnectionInfoCollection _connectionInfoCollection;
        private readonly string _ddFileName;
        private readonly string _ddFileParentFolderPath;
        private readonly IDeviceIdentity _deviceIdentity;
        /// <summary>
        /// Key into both the variant collection and the connection info collection; null or empty
        /// means no selection, and both selected-properties then return null.
        /// </summary>
        private string _productId;

        public ICollection<uint> AdditionalDeviceIds
        {
            get { return _deviceIdentity.AdditionalDeviceIds; }
        }

        public System.Collections.ICollection AdditionalDeviceIdsUntyped
        {
            get { return _deviceIdentity.AdditionalDeviceIdsUntyped; }
        }

        public string DDFileName
        {
            get { return _ddFileName; }
        }

        public string DDFileParentFolderPath
        {
            get { return _ddFileParentFolderPath; }
        }

        public string DeviceFamilyTxt
        {
            get { return _deviceIdentity.DeviceFamilyTxt; }
        }

        public uint DeviceId
        {
            get { return _deviceIdentity.DeviceId; }
        }

        public string DeviceNameTxt
        {
            get { return _deviceIdentity.DeviceNameTxt; }
        }

        public event EventHandler DeviceVariantChanged;

        public IDeviceVariantCollection DeviceVariantCollection
        {
            get
            {
                // obsolete in version 1.1
                return null;
            }
        }

        /// <summary>
        /// False when no collection was supplied as well as when it is empty.
        /// </summary>
        public bool HasConnectionInfo
        {
            get { return _connectionInfoCollection != null && _connectionInfoCollection.Count > 0; }
        }

        /// <summary>
        /// Returns the connection info which is selected by ProductVariantCode.
        /// </summary>
        public IConnectionInfo SelectedConnectionInfo
        {
            // Null when no product id is known or when the indexer lookup throws, for instance for
            // an id the collection lacks; any exception from the lookup is swallowed.
            get
            {
                IConnectionInfo selectedConnectionInfo = null;

                if (!string.IsNullOrEmpty(_productId))
                {
                    try
                    {
                        selectedConnectionInfo = _connectionInfoCollection[_productId];
                    }
                    catch
                    {
                        // Device does not signal values for connection info.
                        // We just don't show the connection info - no error.
                    }
                }
                return selectedConnectionInfo;
            }
        }

        public IDeviceVariant SelectedDeviceVariant
        {
            // ContainsKey is checked before indexing, so an unknown product id gives null rather
            // than an exception.
            get
            {
                IDeviceVariant selectedDeviceVariant = null;

                if (!string.IsNullOrEmpty(_productId))
                {
                    // Version 1.0
                    // VendorVariant SHOULD be specified, but can be omitted if there is only
                    // one VendorVariant specified
                    if (_deviceIdentity.DeviceVariantCollection.ContainsKey(_productId))
                    {
                        selectedDeviceVariant = _deviceIdentity.DeviceVariantCollection[_productId];
                    }
                }
                return selectedDeviceVariant;
            }
        }

        public ushort VendorId
        {
            get { return _deviceIdentity.VendorId; }
        }

        public string VendorName
        {
            get { return _deviceIdentity.VendorName; }
        }

        public string VendorLogoFileName
        {
            get { return _deviceIdentity.VendorLogoFileName; }
        }

        public string VendorTextTxt
        {
            get { return _deviceIdentity.VendorTextTxt; }
        }

        public string VendorUrlTxt
        {
            get { return _deviceIdentity.VendorUrlTxt; }
        }

        /// <summary>
        /// The handler is attached even when the variable has no value yet, so a value arriving
        /// later still sets the product id.
        /// </summary>
        internal DeviceIdentificationInfo(IDeviceIdentity deviceIdentity, string ddFileName, string ddFileParentFolderPath, StringType productIdVariable,
            IConnectionInfoCollection connectionInfoCollection)
        {
            _deviceIdentity = deviceIdentity;
            _ddFileName = ddFileName;
            _ddFileParentFolderPath = ddFileParentFolderPath;
            _connectionInfoCollection = connectionInfoCollection;

            if (productIdVariable != null)
            {
                productIdVariable.ValueChanged += OnProductIdVariableChanged;

                if (productIdVariable.ValueAvailable)
                {
                    _productId = productIdVariable.Value;
                }
            }
            // The device variant selection is missing, but device identity is defining only one single device variant..
            else if (_deviceIdentity.DeviceVariantCollection != null && _deviceIdentity.DeviceVariantCollection.Count == 1)
            {
                // Takes the ProductId of the first variant in the enumeration, which is the only
                // one given the count check above, then stops.
                foreach (IDeviceVariant deviceVariant in _deviceIdentity.DeviceVariantCollection)
                {
                    _productId = deviceVariant.ProductId;
                    break;
                }
            }
        }

        /// <summary>
        /// A sender that is not a StringType or has no value clears the selection. The event is
        /// raised in both cases, so listeners also learn of a variant being deselected.
        /// </summary>
        private void OnProductIdVariableChanged(Object sender, EventArgs args)
        {
            var stringType = sender as StringType;
            if (stringType != null && stringType.ValueAvailable)
            {
                _productId = stringType.Value;
            }
            else
            {
                _productId = null;
            }

            if (DeviceVariantChanged != null)
            {
                DeviceVariantChanged(this, new EventArgs());
            }
        }
    }
}
