using System.IO;

namespace SOLRIREL.UpdateManager.Serializer
{
    public static class Statics
    {
        #region FIELDS
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Cache path for XML Files (Local and Server)
        /// </summary>
        public static string LocalCachePath;

        /// <summary>
        /// XSD Path for Files to Validate
        /// </summary>
        public static string XsdPath;


        #endregion
    }
}
