using System;
using System.Globalization;
using Fdt.Dtm;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Ui;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// The basic component that loads remote class instances from the
	/// surrogate process. In case of a in-process Clr extension this
	/// component returns the instance directly rather than a proxy.
	/// </summary>
	public interface IObjectLoader : IDisposable
	{
		/// <summary>
		/// This method creates a new instance of the implementation of the <see cref="IDtm" />
		/// interface.
		/// </summary>
		/// <param name="objectLoadingInfo">Data required for loading the class instance</param>
		/// <returns>proxy object for the <see cref="IDtm" /> interface.</returns>
		IDtm CreateDtmProxy(DtmObjectLoadingInfo objectLoadingInfo);

		/// <summary>
		/// This method creates a new instance of the implementation of the <see cref="IDtmInfoBuilder" />
		/// interface.
		/// </summary>
		/// <param name="objectLoadingInfo">Data required for loading the class instance</param>
		/// <returns>proxy object for the <see cref="IDtmInfoBuilder" /> interface.</returns>
		IDtmInfoBuilder CreateDtmInfoBuilderProxy(DtmObjectLoadingInfo objectLoadingInfo);

		/// <summary>
		/// This method creates a new instance of the implementation of the <see cref="IDtmUiFunction" />
		/// interface.
		/// </summary>
		/// <param name="objectLoadingInfo">Data required for loading the class instance</param>
		/// <returns>proxy object for the <see cref="IDtmUiFunction" /> interface.</returns>
		IDtmUiFunction CreateDtmUiFunctionProxy(DtmObjectLoadingInfo objectLoadingInfo);

		/// <summary>
		/// This method creates a new instance of the implementation of the <see cref="IStaticFunction" />
		/// interface.
		/// </summary>
		/// <param name="objectLoadingInfo">Data required for loading the class instance</param>
		/// <returns>proxy object for the <see cref="IStaticFunction" /> interface.</returns>
		IStaticFunction CreateStaticFunctionProxy(DtmObjectLoadingInfo objectLoadingInfo);

		/// <summary>
		/// This method creates the control for the <paramref name="dtmUiFunction"/>
		/// </summary>
		/// <param name="dtmUiFunction">Ui function instance for which the control will be created.</param>
		/// <returns>user control instance</returns>
		/// <exception cref="ArgumentException">
		/// <paramref name="dtmUiFunction"/> was not created by this <see cref="IObjectLoader"/>.
		/// </exception>
		object CreateDtmUiFunctionControl(IDtmUiFunction dtmUiFunction);

		/// <summary>
		/// This methods close the control for the <paramref name="dtmUiFunction"/>
		/// </summary>
		/// <param name="dtmUiFunction">Ui function instance for which the control will be closed.</param>
		/// <exception cref="ArgumentException">
		/// <paramref name="dtmUiFunction"/> was not created by this <see cref="IObjectLoader"/>.
		/// </exception>
		void CloseDtmUiFunctionControl(IDtmUiFunction dtmUiFunction);

		/// <summary>
		/// Allows updating the culture in environment in which the proxies are living.
		/// </summary>
		/// <param name="culture">New UI culture.</param>
		void ChangeCulture(CultureInfo culture);
	}
}
