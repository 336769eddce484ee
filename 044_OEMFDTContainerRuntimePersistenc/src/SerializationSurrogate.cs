/*
 * Stores BusAddress and FDTVersion by their public values under fixed keys. GetObjectData writes
 * the keys and SetObjectData reads the same keys back, so a key renamed in one method must be
 * renamed in the other. Any other type is refused in both directions.
 */
namespace OEMFDTContainer.Runtime.Persistence.Version300;

using System;
using System.Runtime.Serialization;

/// <summary>
/// Writes and reads <see cref="BusAddress"/> and <see cref="FDTVersion"/> by their values, so
/// stored data does not depend on the private fields of those runtime types.
/// </summary>
public sealed class SerializationSurrogate : ISerializationSurrogate
{
    /// <summary>
    /// Only the public values are written, one key per value. The type is chosen by pattern match.
    /// </summary>
    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
    {
        switch (obj)
        {
            case BusAddress address:
                info.AddValue("BusInformationXml", address.BusInformationXml);
                info.AddValue("BusAddressString", address.BusAddressString);
                info.AddValue("IsActiveBusAddress", address.IsActiveBusAddress);
                return;
            case FDTVersion version:
                info.AddValue("Major", version.Major);
                info.AddValue("Minor", version.Minor);
                info.AddValue("Release", version.Release);
                info.AddValue("Build", version.Build);
                return;
            default:
                // A null obj gives an exception with a null message.
                throw new NotSupportedException(obj?.GetType().FullName);
        }
    }

    /// <summary>
    /// Builds and returns a new instance rather than filling obj. obj only selects which type to
    /// build.
    /// </summary>
    public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        switch (obj)
        {
            case BusAddress _:
                // IsActiveBusAddress is not a constructor argument, so it is set after
                // construction.
                return new BusAddress(info.GetString("BusInformationXml"), info.GetString("BusAddressString"))
                {
                    IsActiveBusAddress = info.GetBoolean("IsActiveBusAddress")
                };
            case FDTVersion _:
                // The four parts are passed in the order Major, Minor, Release, Build, the order
                // GetObjectData writes them in.
                return new FDTVersion(info.GetInt32("Major"), info.GetInt32("Minor"), info.GetInt32("Release"), info.GetInt32("Build"));
            default:
                throw new NotSupportedException(obj?.GetType().FullName);
        }
    }
}
