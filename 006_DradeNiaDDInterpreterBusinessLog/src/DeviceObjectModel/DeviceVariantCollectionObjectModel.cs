/*
 * Device variant entries keyed by product ID. Each variant stores raw product name and text keys,
 * and the Txt properties resolve them through the language service on every read. The collection
 * exposes the base's internal ContainsKey as a public member of IDeviceVariantCollection.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   internal class DeviceVariant : IDeviceVariant
   {
      private readonly ILanguageService _languageService;

      internal DeviceVariant(ILanguageService languageService)
      {
         _languageService = languageService;
      }

      public string DeviceIconFileName { get; set; }

      public string DeviceSymbolFileName { get; set; }

      public string ProductId { get; set; }

      public string ProductNameTxt
      {
         get { return _languageService.GetText(ProductName); }
      }

      public string ProductTextTxt
      {
         get { return _languageService.GetText(ProductText); }
      }

      internal string ProductName { get; set; }

      internal string ProductText { get; set; }
   }

   internal class DeviceVariantCollection : DictionaryBase<string, DeviceVariant, IDeviceVariant, IDeviceVariantCollection>, IDeviceVariantCollection
   {
      public bool ContainsKey(string productId)
      {
         return base.ContainsKey(productId);
      }
   }
}
