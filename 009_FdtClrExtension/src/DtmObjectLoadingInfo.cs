using System;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Extra data for information for loading instances of remote types
	/// . The fields are meant to be sufficient to load any kind of 
	/// Dtm object from the ClrExtension like DTM, the system DTM, the UI Function
	/// or a static function.
	/// </summary>
	[DataContract]
	public class DtmObjectLoadingInfo
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public DtmObjectLoadingInfo()
		{
			// Guid.Empty stands for "not set"; the system Dtm leaves DtmTypeId unused, so it stays
			// empty there.
			DtmTypeId = Guid.Empty;
			// Stays empty unless a System DTM instance is loaded, where it picks out which
			// registered instance is meant when several exist.
			DtmSystemTag = Guid.Empty;
		}

		/// <summary>
		/// Type id of the object in the database. FDT2-DTMs refred to the DtmTypeId. Supporting FDT2-DTMs instead of the system DtmUri
		/// allows to execute arbitrary DTMs discovered at runtime.
		/// Unused for the system Dtm.
		/// </summary>
		[DataMember]
		public Guid DtmTypeId { get; set; }

		/// <summary>
		/// Root path of the DTM (usually the unzipped folder).
		/// Unused for the system Dtm.
		/// </summary>
		[DataMember]
		public string DtmRootPath { get; set; }

		/// <summary>
		/// This is the .NET class reference of the serialized type (for which the proxy is created).
		/// Used for creating Dtm object and the static function (derived from the DtmType implementation classname)
		/// </summary>
		[DataMember]
		public DynamicClassReference DtmObjectRef { get; set; }

		/// <summary>
		/// The tag for identifying the specific System DTM instance registered to the frame, if multiple instance of the DTM are used.
		/// Only used in case of a System DTM.
		/// </summary>
		[DataMember]
		public Guid DtmSystemTag { get; set; }
	}
}
