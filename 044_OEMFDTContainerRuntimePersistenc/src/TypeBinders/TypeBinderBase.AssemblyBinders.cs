namespace OEMFDTContainer.Runtime.Persistence.Version300.TypeBinders;

using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using RuntimeFrame.Persistence;

/// <summary>
/// This class is the base class of all customized type binder classes.
/// It implements the <see cref="SerializationBinder"/> abstract class.
/// </summary>
public abstract partial class TypeBinderBase : System.Runtime.Serialization.SerializationBinder
{
    #region Internal helper classes

    /// <summary>
    /// This class is used for <see cref="SerializationBinder"/> implementation at version processing.
    /// </summary>
    private sealed partial class PublicKeyTokenBinder : TypeBinderBase.AssemblyMatchBase
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="assemblyName">The assembly name.</param>
        /// <param name="publicKeytokenAsHexstring"> The public key token given a string.
        /// Each single hex value like "AE" has to be preceded by some char like '#' in this string.
        /// </param>
        /// <param name="retrieveByReflectionOnly">Switch to control type look up via reflection.</param>
        public PublicKeyTokenBinder(string assemblyName, string publicKeytokenAsHexstring,
                                    bool retrieveByReflectionOnly)
            : base(retrieveByReflectionOnly)
        {
            this.assemblyName = assemblyName;

            try
            {
                this.publicKeyToken = ParseKeyToken(publicKeytokenAsHexstring);
            }
            catch (Exception)
            {
                throw new ArgumentException(Messages.InvalidHexString, Messages.PublicKeytoken);
            }

            if (this.publicKeyToken.Length != 8)
            {
                // We currently support tokens with exactly 8 bytes length. It is always the case that .NET
                // framework supports only 8 byte tokens.
                throw new ArgumentException(Messages.WrongPublicKeyToken, Messages.PublicKeytoken);
            }
        }

        /// <summary>
        /// This methods controls the type instanciation.
        /// </summary>
        /// <param name="assemblyName">The assembly name to evaluate.</param>
        /// <returns>Controls if the given assembly is supporte or not.</returns>
        /// <remarks>comparison is case-insensitive. The assembly name comparison is
        /// done by comparing the assembly name and the public key token.</remarks>
        protected override bool Matches(AssemblyName assemblyName)
        {
            // Compare case independant assembly names.
            // Note: The assembly names are expected to be each part of the assembly's fullname.
            if (string.Compare(this.assemblyName, assemblyName.Name, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                // In case the given assembly's name is not matching the specified one simply stop ythe processing.
                return false;
            }

            // Get the specified assemblies public key token: the array with the decoded token.
            var receivedPublicKeyToken = assemblyName.GetPublicKeyToken();

            // Compare the expected public key token with the received one.
            return BytesEqual(this.publicKeyToken, receivedPublicKeyToken);
        }

        /// <summary>
        /// This method converts a "hex string", for example "#E0AFEEC261FB9600", into a byte array.
        /// </summary>
        /// <param name="input">
        /// Each single hex value like "E0" has to be preceded by some char like '#' in this string.
        /// </param>
        /// <returns>The decoded array.</returns>
        private static byte[] ParseKeyToken(string input)
        {
            // Remove all '#' chars
            input = input.Replace("#", string.Empty);

            // Each byte is encoded by two hex chars.
            var output = new byte[input.Length / 2];

            // Loop over all array elements.
            for (int i = 0; i < output.Length; i++)
            {
                string hs = input.Substring(i * 2, 2);

                // For each array element get the hex substring and convert it into a byte.
                output[i] = byte.Parse(hs, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            // Return the output.
            return output;
        }
    }

    /// <summary>
    /// This class is used for <see cref="SerializationBinder"/> implementation at version processing.
    /// </summary>
    private sealed partial class AssemblyNameBinder : TypeBinderBase.AssemblyMatchBase
    {
        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="assemblyName"> The assembly name of the assemblies to match, e.g. "Fdt.Interfaces.FDT20".</param>
        /// <param name="useByPublicKeyTokenMatch"><c>True </c>
        /// if the comparison should match the assembly name and the public key token, and <c>false </c>
        /// if only the assembly full name should be used for comparison.</param>
        /// <param name="retrieveByReflectionOnly">Switch to control type look up via reflection.</param>
        public AssemblyNameBinder(AssemblyName assemblyName, bool useByPublicKeyTokenMatch,
                                  bool retrieveByReflectionOnly)
            : base(retrieveByReflectionOnly)
        {
            this.expectedAssemblyName = assemblyName;
            this.matchFullName = useByPublicKeyTokenMatch;
        }

        /// <summary>
        /// This methods controls the type instanciation.
        /// </summary>
        /// <param name="assemblyName">The assembly name to evaluate.</param>
        /// <returns>Controls if the given assembly is supporte or not.</returns>
        /// <remarks>comparison is case-insensitive.</remarks>
        protected override bool Matches(AssemblyName assemblyName)
        {
            if (!this.matchFullName)
            {
                // If the match by public key token should not be done just use the assemblies full name.
                return string.Compare(this.expectedAssemblyName.FullName, assemblyName.FullName,
                                      StringComparison.InvariantCultureIgnoreCase) == 0;
            }

            // .Compare case independant assembly names.
            // Notes: The assembly name are expected to be each part of the assembly's fullname.
            if (string.Compare(this.expectedAssemblyName.Name, assemblyName.Name,
                StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                // In case the given assembly's name is not matching the specified one
                // simply stop ythe processing.
                return false;
            }

            var publicKeyToken = this.expectedAssemblyName.GetPublicKeyToken();

            // Get the token of the actual assembly to check.
            var receivedPublicKeyToken = assemblyName.GetPublicKeyToken();

            // Compare the expected public key token with the received one.
            return TypeBinderBase.AssemblyMatchBase.BytesEqual(publicKeyToken, receivedPublicKeyToken);
        }
        #endregion
    }
}
