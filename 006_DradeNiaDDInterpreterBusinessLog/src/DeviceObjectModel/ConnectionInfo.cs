/*
 * Holds connection-specific values for one device: a symbol file name and a product id set inside
 * the assembly, and a description text looked up through the session's language service from an
 * internal key.
 */
using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   /// <summary>
   /// Default implementation for an element containing connection specific infos.
   /// </summary>
   internal class ConnectionInfo : IConnectionInfo
   {
      #region private data

      private readonly ISessionInfrastructure _sessionInfrastructure;

      #endregion

      #region internal methods

      public ConnectionInfo (ISessionInfrastructure sessionInfrastructure)
      {
         _sessionInfrastructure = sessionInfrastructure;
      }

      #endregion
      #region IConnectionInfo interface

      public string ConnectionSymbolFileName { get; internal set; }

      public string DescriptionTxt
      {
         get
         {
            // A null or empty key yields an empty string without consulting the language service.
            if (String.IsNullOrEmpty (DescriptionKey))
            {
               return String.Empty;
            }
            return _sessionInfrastructure.LanguageService.GetText (DescriptionKey);
         }
      }

      public string ProductId { get; internal set; }

      #endregion

      #region internal properties

      internal string DescriptionKey { get; set; }

      #endregion
   }
}
