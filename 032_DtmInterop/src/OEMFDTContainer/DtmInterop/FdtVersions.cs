/*
 * Maps FDT-side runtime objects to the FDT major version they belong to. Most overloads decide by
 * which version-specific subclass or interface the object is an instance of, testing in the order
 * 1, 2, 3 and returning at the first match. An object that matches none of them raises
 * NotSupportedException naming its runtime type. Two overloads instead return the Major of a
 * FdtVersion the object carries, so their result is not limited to 1 to 3. The checking overloads
 * reject a null argument with ArgumentNullException, and C# picks the overload from the argument's
 * compile-time type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Fdt.Frame.ImportExport;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.DtmRuntime.Data;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;

namespace OEMFDTContainer.DtmInterop
{
    /// <summary>
    /// Helper to determine the FDT version at runtime.
    /// </summary>
    public static class FdtVersions
    {
        #region region GetMajor

        /// <summary>
        /// Gets the FDT major version.
        /// </summary>
        /// <param name="dtmNode"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Rule checks for the wrong argument.")]
        public static int GetMajor(DtmNode dtmNode)
        {
            // The null check comes first so that the type tests and the GetType call in the final
            // message never run on null.
            if (dtmNode == null)
            {
                throw new ArgumentNullException("dtmNode");
            }

            // The tests run in the order Fdt1, Fdt2, Fdt3; if one of these node classes derived
            // from another, the test listed first would decide the result.
            if (dtmNode is Fdt1DtmNode)
            {
                return 1;
            }

            if (dtmNode is Fdt2DtmNode)
            {
                return 2;
            }

            if (dtmNode is Fdt3DtmNode)
            {
                return 3;
            }

            // This is reached only for a DtmNode of some other subclass; the concrete type is
            // substituted into a localized format string.
            throw new NotSupportedException(string.Format(OEMFDTContainer.Runtime.Globalization.LocalizedMessages.NotSupported, dtmNode.GetType()));
        }


        /// <summary>
        /// Gets the FDT major version.
        /// </summary>
        /// <param name="listItem"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Rule checks for the wrong argument.")]
        public static int GetMajor(IDtmRuntimeListItem listItem)
        {
            if (listItem == null)
            {
                throw new ArgumentNullException("listItem");
            }

            // A list item implementing more than one versioned interface reports the first one
            // matched; for example, an item implementing both the Fdt2 and Fdt3 interfaces returns
            // 2.
            if (listItem is IDtmRuntimeListItemFdt1)
            {
                return 1;
            }

            if (listItem is IDtmRuntimeListItemFdt2)
            {
                return 2;
            }

            if (listItem is IDtmRuntimeListItemFdt3)
            {
                return 3;
            }

            // The exception message carries the runtime type, which shows which implementation
            // lacks a versioned interface.
            throw new NotSupportedException(string.Format(OEMFDTContainer.Runtime.Globalization.LocalizedMessages.NotSupported, listItem.GetType()));
        }

        /// <summary>
        /// Gets the FDT major version.
        /// </summary>
        /// <param name="dtmContainer"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Rule checks for the wrong argument.")]
        public static int GetMajor(IDtmContainer dtmContainer)
        {
            if (dtmContainer == null)
            {
                throw new ArgumentNullException("dtmContainer");
            }

            // The same first-match order applies: the Fdt1 interface is tested before Fdt2 and
            // Fdt3.
            if (dtmContainer is IDtmContainerFdt1)
            {
                return 1;
            }

            if (dtmContainer is IDtmContainerFdt2)
            {
                return 2;
            }

            if (dtmContainer is IDtmContainerFdt3)
            {
                return 3;
            }

            // The thrown type is NotSupportedException rather than ArgumentException, so callers
            // catching argument errors alone will not catch this case.
            throw new NotSupportedException(string.Format(OEMFDTContainer.Runtime.Globalization.LocalizedMessages.NotSupported, dtmContainer.GetType()));
        }

        /// <summary>
        /// Gets the FDT major version.
        /// </summary>
        /// <param name="commChannelContainer"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Rule checks for the wrong argument.")]
        public static int GetMajor(ICommChannelContainer commChannelContainer)
        {
            if (commChannelContainer == null)
            {
                throw new ArgumentNullException("commChannelContainer");
            }

            // Communication channel containers are classified by interface in the order 1, 2, 3,
            // as the other overloads are.
            if (commChannelContainer is ICommChannelContainerFdt1)
            {
                return 1;
            }

            if (commChannelContainer is ICommChannelContainerFdt2)
            {
                return 2;
            }

            if (commChannelContainer is ICommChannelContainerFdt3)
            {
                return 3;
            }

            // This is reached when the container implements none of the three versioned
            // interfaces.
            throw new NotSupportedException(string.Format(OEMFDTContainer.Runtime.Globalization.LocalizedMessages.NotSupported, commChannelContainer.GetType()));
        }

        /// <summary>
        /// Gets the FDT major version.
        /// </summary>
        /// <param name="environmentCommChannels"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Rule checks for the wrong argument.")]
        public static int GetMajor(IEnvironmentCommChannels environmentCommChannels)
        {
            if (environmentCommChannels == null)
            {
                throw new ArgumentNullException("environmentCommChannels");
            }

            // The environment's versioned interfaces are tested in the same order, so an object
            // implementing several of them reports the lowest.
            if (environmentCommChannels is IEnvironmentCommChannelsFdt1)
            {
                return 1;
            }

            if (environmentCommChannels is IEnvironmentCommChannelsFdt2)
            {
                return 2;
            }

            if (environmentCommChannels is IEnvironmentCommChannelsFdt3)
            {
                return 3;
            }

            // Like the other type-test overloads, this one throws with the concrete type in the
            // message instead of returning a default version.
            throw new NotSupportedException(string.Format(OEMFDTContainer.Runtime.Globalization.LocalizedMessages.NotSupported, environmentCommChannels.GetType()));
        }

        /// <summary>
        /// Gets the FDT major version.
        /// </summary>
        /// <param name="deviceTypeInfoEntry"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Rule checks for the wrong argument.")]
        public static int GetMajor(IDeviceTypeInfoEntry deviceTypeInfoEntry)
        {
            // There is no type test here: the entry's own FdtVersion decides, so a major of 4
            // would be returned unchanged instead of raising NotSupportedException.
            if (deviceTypeInfoEntry == null)
            {
                throw new ArgumentNullException("deviceTypeInfoEntry");
            }

            // works for all versions
            return deviceTypeInfoEntry.FdtVersion.Major;
        }

        /// <summary>
        /// Gets the FDT major version.
        /// </summary>
        /// <param name="typeInfoProvider"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Rule checks for the wrong argument.")]
        public static int GetMajor(ITypeInfoProvider typeInfoProvider)
        {
            if (typeInfoProvider == null)
            {
                throw new ArgumentNullException("typeInfoProvider");
            }

            // Type info providers follow the same interface order, Fdt1 first.
            if (typeInfoProvider is ITypeInfoProviderFdt1)
            {
                return 1;
            }

            if (typeInfoProvider is ITypeInfoProviderFdt2)
            {
                return 2;
            }

            if (typeInfoProvider is ITypeInfoProviderFdt3)
            {
                return 3;
            }

            // This is reached when the provider implements none of the three versioned interfaces.
            throw new NotSupportedException(string.Format(OEMFDTContainer.Runtime.Globalization.LocalizedMessages.NotSupported, typeInfoProvider.GetType()));
        }

        /// <summary>
        /// Gets the FDT major version.
        /// </summary>
        /// <param name="dtmData"></param>
        /// <returns></returns>
        public static int GetMajor(IDtmData dtmData)
        {
            // Reads the version directly, as the IDeviceTypeInfoEntry overload does, with no type
            // tests and no range check on the major number.
            return dtmData.FdtVersion.Major;
        }

        #endregion
    }
}
