using Fdt.Communication;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;

namespace OEMFDTContainer.DtmInterop.Utilities
{
    public static class FFOperations
    {
        /// <summary>
        /// Gets the Fieldbus Foundation H1 protocol ID.
        /// </summary>
        public static Guid FFH1ProtocolId
        {
            get
            {
                return new Guid("E17747F5-ABA0-4988-9EF3-F4E07286E31B");
            }
        }

        /// <summary>
        /// Do a FF-specific transformation of a ParameterClass XML to a different FDT 1 supported version,
        /// by setting the communication references to the respective values.
        /// </summary>
        /// <param name="originalXml">An XML following the ParameterClass schema, version FDT 1.01 or 1.2.
        /// It is not validated by this operation. Make sure the input conforms to the schema.</param>
        /// <param name="fdtRef">Not used.</param>
        /// <param name="fmsRef">The value to set the 'fmsRef' attribute to.</param>
        public static string SetReferencesInFdt1Xml(string originalXml, Guid fdtRef, Guid fmsRef)
        {
            XmlNameTable nameTable = new NameTable();
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(nameTable);
            // The empty prefix binds the default namespace for FDT 1.2 ParameterChannel documents.
            nsMgr.AddNamespace(string.Empty, "http://www.fdtgroup.org/PARAMETERCHANNEL/V12");
            nsMgr.AddNamespace("common", "http://www.fdtgroup.org/PCCOMMON/V12");
            nsMgr.AddNamespace("channel", "http://www.fdtgroup.org/PARAMETERCHANNEL/COMMON/V12");
            nsMgr.AddNamespace("fieldbus", "http://www.fdtgroup.org/PARAMETERCHANNEL/FIELDBUS/V12");
            var xmlDocument = new XmlDocument(nameTable);
            xmlDocument.LoadXml(originalXml);
            // Only the first child of the root element is treated as the communication reference
            // node; no other node is searched.
            XmlNode communicationReferenceNode = xmlDocument.DocumentElement?.FirstChild;
            if (communicationReferenceNode != null)
            {
                if (communicationReferenceNode.Attributes != null)
                {
                    // Looked up by its unqualified name, so a namespace-prefixed fmsRef attribute
                    // is not matched and the XML stays unchanged.
                    XmlAttribute fmsRefAttribute = communicationReferenceNode.Attributes.GetNamedItem("fmsRef") as XmlAttribute;
                    if (fmsRefAttribute != null)
                    {
                        // Format "D" gives 32 hex digits in hyphenated groups, lowercased, e.g.
                        // "e17747f5-aba0-4988-9ef3-f4e07286e31b" for the H1 protocol ID.
                        fmsRefAttribute.Value = fmsRef.ToString("D").ToLowerInvariant();
                    }
                }
            }
            // If no root child or no fmsRef attribute exists, the re-serialized input is returned
            // unchanged in content.
            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Gets the value of the FmsCommunicationReference attribute from a Fdt2.Communication.TransactionResponse object
        /// which stems from a Fdt2.Fieldbus.Foundation.Communication.FieldbusFoundationTransactionResponse.
        /// </summary>
        /// <param name="fdt2Response">The Fdt2.Communication.TransactionResponse object.</param>
        /// <returns>The value the property value is set to, if it could be read.
        /// Guid.Empty if unable to determine, e.g., because the object is not
        /// a Fdt2.Fieldbus.Foundation.Communication.FieldbusFoundationTransactionResponse</returns>
        public static Guid GetFmsCommunicationReference(TransactionResponse fdt2Response)
        {
            Guid result = Guid.Empty;
            var type = fdt2Response.GetType();
            // Walks up the base classes, so derived response types are recognised as well. The
            // loop ends with type == null when no ancestor matches.
            while (type != null)
            {
                // can't use typeof() directly because we obviously don't have the proper reference to it
                if (type.FullName == "Fdt.Fieldbus.Foundation.Communication.FieldbusFoundationTransactionResponse")
                {
                    break;
                }
                type = type.BaseType;
            }
            if (type != null)
            {
                System.Reflection.PropertyInfo pi = type.GetProperty("FmsCommunicationReference");
                if (pi != null)
                {
                    var getter = pi.GetGetMethod();
                    // The return type is checked so that unboxing to Guid cannot throw on a
                    // same-named property of another type.
                    if (getter != null && (getter.ReturnType == typeof(Guid)))
                    {
                        // An exception thrown inside the getter propagates to the caller, wrapped
                        // in a TargetInvocationException.
                        result = (Guid)getter.Invoke(fdt2Response, null);
                    }
                }
            }

            // Guid.Empty means "not determined", so callers cannot tell it apart from a real empty
            // reference.
            return result;
        }

        /// <summary>
        /// Gets the value of the FmsCommunicationReference attribute from a Fdt2.Communication.TransactionRequest object
        /// which stems from a Fdt2.Fieldbus.Foundation.Communication.FieldbusFoundationTransactionRequest.
        /// </summary>
        /// <param name="fdt2Request">The Fdt2.Communication.TransactionRequest object.</param>
        /// <returns>The value the property value is set to, if it could be read.
        /// Guid.Empty if unable to determine, e.g., because the object is not
        /// a Fdt2.Fieldbus.Foundation.Communication.FieldbusFoundationTransactionRequest</returns>
        public static Guid GetFmsCommunicationReference(TransactionRequest fdt2Request)
        {
            Guid result = Guid.Empty;
            var type = fdt2Request.GetType();
            // Walks up the base classes, so derived request types are recognised as well. The loop
            // ends with type == null when no ancestor matches.
            while (type != null)
            {
                // can't use typeof() directly because we obviously don't have the proper reference to it
                if (type.FullName == "Fdt.Fieldbus.Foundation.Communication.FieldbusFoundationTransactionRequest")
                {
                    break;
                }
                type = type.BaseType;
            }
            if (type != null)
            {
                System.Reflection.PropertyInfo pi = type.GetProperty("FmsCommunicationReference");
                if (pi != null)
                {
                    var getter = pi.GetGetMethod();
                    // The return type is checked so that unboxing to Guid cannot throw on a
                    // same-named property of another type.
                    if (getter != null && (getter.ReturnType == typeof(Guid)))
                    {
                        // An exception thrown inside the getter propagates to the caller, wrapped
                        // in a TargetInvocationException.
                        result = (Guid)getter.Invoke(fdt2Request, null);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a value stating whether datatype of an FDT 2 Transaction object derives from a specified FDT 2 FF fieldbus foundation class.
        /// </summary>
        /// <param name="fdt2Transaction">The FDT 2 TransactionRequest or TransactionResponse instance</param>
        /// <param name="typeName">The full name of the class, e.g. "FieldbusFoundationObjectsCommunication"</param>
        /// <returns>True if the casting operation would succeed, otherwise false. False if the argument is not a TransactionRequest or TransactionResponse instance.</returns>
        public static bool IsFmsTransactionType(object fdt2Transaction, string typeName)
        {
            // A null argument fails both tests and returns false.
            if (!(fdt2Transaction is TransactionResponse || fdt2Transaction is TransactionRequest))
            {
                return false;
            }

            // Can't check the type using operator as the referenced class list is .NET 3.5,
            // but each OEM API implementation will use different definitions.
            // So do it basically by reflection
            var type = fdt2Transaction.GetType();
            // The name passed in is appended to a fixed prefix. For example, "Communication" gives
            // "Fdt.Fieldbus.Foundation.Communication.FieldbusFoundationObjectsCommunication".
            var checkTypeName = string.Format(CultureInfo.InvariantCulture, "Fdt.Fieldbus.Foundation.Communication.FieldbusFoundationObjects{0}", typeName);
            while (type != null)
            {
                // Matching is by exact, case-sensitive full name, checked against the object's own
                // type and every base class.
                if (type.FullName == checkTypeName)
                {
                    break;
                }
                type = type.BaseType;
            }

            // didn't find base type having the expected type name
            return type != null;
        }
    }
}
