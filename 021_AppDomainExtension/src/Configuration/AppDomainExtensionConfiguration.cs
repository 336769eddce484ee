/*
 * Serializable setting that chooses how application domains are assigned to loaded objects; Off is
 * the default enum value.
 */
using System.Runtime.Serialization;

namespace AppDomainExtension.Configuration;

[DataContract]
public class AppDomainExtensionConfiguration
{
  [DataMember]
  public AppDomainCreationMode AppDomainCreationMode { get; set; }
}

[DataContract]
public enum AppDomainCreationMode
{
  [EnumMember]
  Off,
  [EnumMember]
  SharedAppDomain,
  [EnumMember]
  OneAppDomainPerFdtObject,
  [EnumMember]
  OneAppDomainPerDtm
}
