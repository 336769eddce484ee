using System;
using System.Globalization;

using Fdt.Dtm;
using Fdt.Dtm.Functions;

namespace Fdt.ClrExtension
{
    /// <summary>
    /// Provides methods for loading Objects from a CLR Extension.
    /// </summary>
    /// <remarks>
    /// Instances of this interface are obtained through
    /// <see cref="IClrExtensionProxy.GetObjectLoader"/>.
    /// </remarks>
    public interface IObjectLoader : IDisposable
    {
        /// <summary>
        /// Creates the DTM Proxy.
        /// </summary>
        /// <param name="objectLoadingInfo">The object loading information.</param>
        IDtm3 CreateDtmProxy(DtmObjectLoadingInfo objectLoadingInfo);

        /// <summary>
        /// Creates the Info Builder Proxy.
        /// </summary>
        /// <param name="objectLoadingInfo">The object loading information.</param>
        IDtmInfoBuilder2 CreateDtmInfoBuilderProxy(DtmObjectLoadingInfo objectLoadingInfo);

        /// <summary>
        /// Creates the Static Function Proxy.
        /// </summary>
        /// <param name="objectLoadingInfo">The object loading information.</param>
        IStaticFunction2 CreateStaticFunctionProxy(DtmObjectLoadingInfo objectLoadingInfo);

        /// <summary>
        /// Change culture of current thread.
        /// </summary>
        /// <param name="culture">The culture to change to.</param>
        void ChangeCulture(CultureInfo culture);
    }
}
