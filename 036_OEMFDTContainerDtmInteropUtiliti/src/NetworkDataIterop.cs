using Fdt;
using Fdt.Dtm.Network;
using Fdt.Transformers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OEMFDTContainer.DtmInterop.Utilities
{
    public static class NetworkDataIterop
    {
        /// <summary>
        /// Compares a specified FDT network data object with the data stored in a network data container object.
        /// </summary>
        /// <param name="networkDataInfo">The network data container. May not be null.</param>
        /// <param name="networkData">The FDT network data object. May not be null.</param>
        /// <returns>
        /// True if the object has been found and compares equal to the object in the container, false otherwise.
        /// Null if the object has not been found in the container.
        /// ArgumentNullException if any argument is null.
        /// </returns>
        public static bool? CheckForChanges(NetworkDataInfo networkDataInfo, NetworkData networkData)
        {
            if (networkDataInfo == null)
            {
                throw new ArgumentNullException("networkDataInfo");
            }
            if (networkData == null)
            {
                throw new ArgumentNullException("networkData");
            }
            // Starts the recursive search at the top level of the container.
            return CheckForChanges(networkDataInfo.NetworkDataItems, networkData);
        }

        /// <summary>
        /// Compares a specified FDT network data object with the data stored in a newtork data container object.
        /// This variant will run through a single sub-level in the nesting structure of the network data container,
        /// as available in 'networkDataInfo'.
        /// </summary>
        /// <param name="items">The sub-level in the network data tree (can be taken from NetworkData.NetworkDataItems). May be null.</param>
        /// <param name="networkData">The reference object. May not be null.</param>
        /// <returns>True if the object has been found and compares equal to the object in the container, false otherwise.
        /// Null if items is null or the object hasnot been found in the container.</returns>
        public static bool? CheckForChanges(FdtList<NetworkDataItem> items, NetworkData networkData)
        {
            if (items == null)
            {
                return null;
            }

            // check networkDataInfo.NetworkDataItems - does it have the network data we're looking for?
            NetworkData orgNetworkData = items.FirstOrDefault(
                delegate (NetworkDataItem x)
                {
                    // Entries are matched by Id alone; the first match at this level wins.
                    return x is NetworkData && ((NetworkData)x).Id == networkData.Id;
                }) as NetworkData;
            // Every entry at the current level is checked before any nested group is searched.
            if (orgNetworkData != null)
            {
                // Found by Id, so the result is now only true or false and never null.
                return CompareNotNull(orgNetworkData, networkData);
            }

            // didn't find it - look into lower levels
            foreach (NetworkDataGroup networkDataGroup in items.OfType<NetworkDataGroup>() )
            {
                bool? result = CheckForChanges(networkDataGroup.NetworkDataItems, networkData);
                // A null result means the Id is not in this group, so the search continues with
                // the next sibling group. The first definite answer ends the search.
                if (result.HasValue)
                {
                    return result;
                }
            }

            // didn't find it at all
            return null;
        }

        /// <summary>
        /// Replaces a network data object in a specified network data container object by a new version.
        /// The network data object is identified by its ID.
        /// </summary>
        /// <param name="networkDataInfo">The network data container. May not be null.</param>
        /// <param name="networkData">The network data object to replace by. May not be null.</param>
        /// <returns>True is the network data has been replaced, false otherwise.</returns>
        public static bool ReplaceNetworkData(NetworkDataInfo networkDataInfo, NetworkData networkData)
        {
            if (networkDataInfo == null)
            {
                throw new ArgumentNullException("networkDataInfo");
            }
            if (networkData == null)
            {
                throw new ArgumentNullException("networkData");
            }
            return ReplaceNetworkData(networkDataInfo.NetworkDataItems, networkData);
        }

        /// <summary>
        /// Replaces a network data object in a specified network data container object by a new version.
        /// This variant will run through a single sub-level in the nesting structure of the network data container,
        /// as available in 'networkDataInfo'.
        /// The network data object is identified by its ID.
        /// </summary>
        /// <param name="items">The sub-level in the network data tree (can be taken from NetworkData.NetworkDataItems). May be null.</param>
        /// <param name="networkData">The network data object to replace by. May not be null.</param>
        /// <returns>True is the network data has been replaced, false otherwise. False if items is null.</returns>
        private static bool ReplaceNetworkData(FdtList<NetworkDataItem> items, NetworkData networkData)
        {
            // A group without an item list counts as "not found" and does not stop the search.
            if (items==null)
            {
                return false;
            }
            // check networkDataInfo.NetworkDataItems - does it have the network data we're looking for?
            NetworkDataItem orgNetworkDataItem = items.FirstOrDefault(
                delegate (NetworkDataItem x)
                {
                    // Only the first entry with a matching Id is replaced; later duplicates stay
                    // in place.
                    return x is NetworkData && ((NetworkData)x).Id == networkData.Id;
                });
            if (orgNetworkDataItem != null)
            {
                // Remove then Add moves the replacement to the end of the list, so item order is
                // not preserved.
                items.Remove(orgNetworkDataItem);
                items.Add(networkData);
                return true;
            }

            // look into lower levels
            return items
                .OfType<NetworkDataGroup>()
                .Any(delegate(NetworkDataGroup x)
                {
                    return ReplaceNetworkData(x.NetworkDataItems, networkData);
                });
        }

        /// <summary>
        /// Compares all properties of two reference type instances.
        /// </summary>
        /// <param name="v1">The first instance. May be null.</param>
        /// <param name="v2">The second instance. May be null.</param>
        /// <returns>True if both instances are null, or if they are different instances but with the same type and properties with equal values.
        /// False if either instance or their properties differ.</returns>
        private static bool CompareNotNull(object v1, object v2)
        {
            // Two nulls count as equal, which lets null property values on both sides compare
            // equal in the recursion.
            if (v1==null && v2==null)
            {
                return true;
            }
            if (v1==null || v2==null)
            {
                return false;
            }

            var t1 = v1.GetType();
            // Instances of different runtime types are always unequal, even when one derives from
            // the other.
            if (t1 != v2.GetType())
            {
                return false;
            }

            if (t1.IsValueType || t1 == typeof(string))
            {
                return v1.Equals(v2);
            }

            // Only public instance properties are compared, recursively through their own
            // properties. Fields and non-public state are ignored.
            var props = t1.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty);
            foreach (var p in props.Where(p => p.GetIndexParameters().Length == 0))
            {
                var getter = p.GetGetMethod();
                var x1 = getter.Invoke(v1, null);
                var x2 = getter.Invoke(v2, null);
                // The first differing property ends the comparison with false.
                if (!CompareNotNull(x1, x2))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
