using System;
using System.Globalization;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Helper methods for creating / migrating ids.
    /// </summary>
    public class IdHelper
    {
        /// <summary>
        /// Separates subparameters and underscore based elements.
        /// </summary>
        private const string UnderscoreSeparator = "_";
        
        /// <summary>
        /// Separates subparameters and tilde based elements.
        /// </summary>
        private const string TildeSeparator = "~";

        /// <summary>
        /// Creates a tilde based Id which identifies a subParameter withing a complexParameter.
        /// </summary>
        /// <param name="id">id of the complexparameter (does not already contain the index of the subparameter)</param>
        /// <param name="subId">id of hte subelemt.</param>
        public static string CreateStructuredId(string id, int subId)
        {
            // The number is written with the invariant culture so ids are the same on every
            // machine.
            return CreateStructuredId(id, 
                subId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Creates a tilde based Id which identifies a subParameter withing a complexParameter.
        /// </summary>
        /// <param name="id">id of the complexparameter (does not already contain the index of the subparameter)</param>
        /// <param name="subId">id of hte subelemt.</param>
        public static string CreateStructuredId(string id, string subId)
        {
            // Example: id "Par" with subId 3 gives "Par~3".
            return string.Format(CultureInfo.InvariantCulture,
                         "{0}{1}{2}",
                         id, TildeSeparator, subId);
        }

        /// <summary>
        /// Migrates a underscore based id to a tilde based id.
        /// </summary>
        /// <param name="structuredIdWithUnderscores">The underscore based id.</param>
        public static string MigrateStructuredIdToTilde(string structuredIdWithUnderscores)
        {
            // Empty input is also rejected, with ArgumentNullException.
            if (string.IsNullOrEmpty(structuredIdWithUnderscores))
            {
                throw new ArgumentNullException("structuredIdWithUnderscores");
            }

            int firstIndex = structuredIdWithUnderscores.IndexOf(UnderscoreSeparator, StringComparison.Ordinal);
            int lastIndex = structuredIdWithUnderscores.LastIndexOf(UnderscoreSeparator, StringComparison.Ordinal);

            if (firstIndex == -1)
            {
                //not a structured Id.
                return structuredIdWithUnderscores;
            }
            // A single underscore is treated as part of a plain name, so only ids with two or more
            // underscores are migrated.
            if (firstIndex == lastIndex)
            {
                //not a structured Id.
                return structuredIdWithUnderscores;
            }

            // Only the last underscore is replaced, and only when a whole integer follows it:
            // "A_B_2" becomes "A_B~2", while "A_B_x" and "A_B_" stay unchanged.
            if (lastIndex < structuredIdWithUnderscores.Length - 1)
            {
                string subId = structuredIdWithUnderscores.Substring(lastIndex + 1);

                int intSubId = 0;
                if (int.TryParse(subId, NumberStyles.Integer, CultureInfo.InvariantCulture, out intSubId))
                {
                    return structuredIdWithUnderscores.Substring(0, lastIndex) + "~" + subId;
                }
            }

            return structuredIdWithUnderscores;
        }
    }
}
