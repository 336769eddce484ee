using System.Linq;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Interface for loading proxy objects from a specific Clr Extension.
	/// In fact this interface is used to retrieve an <see cref="IObjectLoader" /> in our
	/// surrogate process where the proxies will live.
	/// </summary>
	public interface IClrExtensionProxy
	{
		/// <summary>
		/// Method to set up an instance of <see cref="IObjectLoader"/> that lives
		/// inside the given <paramref name="surrogateTarget"/>. Allows proxy creation of different
		/// type instances providing a callback-server port for the communication between
		/// the surrogate process and the main process.
		/// </summary>
		/// <param name="surrogateTarget">
		/// .net framework and target platform in which the proxies will live.
		/// </param>
		/// <param name="surrogateConfiguration">
		/// Other configurations used to set up the surrogate.
		/// </param>
		/// <returns>The object loader.</returns>
		IObjectLoader GetObjectLoader(SurrogateTarget surrogateTarget, SurrogateConfiguration surrogateConfiguration);
	}
}
