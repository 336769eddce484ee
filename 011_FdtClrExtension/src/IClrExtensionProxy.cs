using System;
using System.Runtime.CompilerServices;

namespace Fdt.ClrExtension
{
    /// <summary>
    /// Contains the member calls expected to be called against the Extension's proxy object.
    /// </summary>
    /// <remarks>
    /// The proxy is described by the <see cref="ClrExtensionManifest"/> installed
    /// along with the Extension.
    /// </remarks>
    public interface IClrExtensionProxy
    {
        /// <summary>
        /// Creates an <see cref="IObjectLoader"/>.
        /// </summary>
        /// <param name="surrogateTarget">The description of the target .NET Runtime.</param>
        /// <param name="surrogateConfiguration">The static configuration parameters in effect.</param>
        /// <returns>An Object Loader implementation</returns>
        IObjectLoader GetObjectLoader(
            SurrogateTarget surrogateTarget,
            SurrogateConfiguration surrogateConfiguration);
    }
}
