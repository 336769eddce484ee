using System;
using System.Linq;
using System.Runtime.Serialization;
using OEMFDTContainer.DtmRuntime;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Data class holding configuration details defining a surrogate.
	/// </summary>
	[DataContract]
	public class SurrogateConfiguration
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public SurrogateConfiguration()
		{
			//By default we force the shutdown of the surrogate process.
			ForceShutdown = true;
		}

		/// <summary>
		/// Serialized interaction configuration.
		/// </summary>
		[DataMember]
		public string InteractionManagerConfiguration { get; set; }

		/// <summary>
		/// Serialized AppDomain extension configuration.
		/// This is in fact the callback server port the proxies will use to call the runtime.
		/// This field has been introduced for compatibility to FDT1 proxies.
		/// </summary>
		[DataMember]
		public string AppDomainExtensionConfiguration { get; set; }

		/// <summary>
		/// If true, then the surrogate process will force it's own shutdown when the last proxy is unloaded (if enough time has passed).
		/// This is only used by IIS and should be set to false from IIS.
		/// </summary>
		[DataMember]
		public bool ForceShutdown { get; set; }

		/// <summary>
		/// An object to control creation of child processes that
		/// are owned by the surrogate process for the purpose
		/// of loading proxies.
		/// </summary>
		public IChildProcessManager ChildProcessManager { get; set; }
	}
}
