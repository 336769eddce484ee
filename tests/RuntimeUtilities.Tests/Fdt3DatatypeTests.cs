/*
 * Checks the FDT 3 conversions between bus protocols and bus categories, and protocol matching by
 * id. It also covers the type parser, which resolves assembly-qualified names whatever the
 * assembly version, and the in-place rewrite of HartDD assembly names in byte buffers. Both
 * protocols get fresh Guids, so a match can only come from the ids used here.
 */
using System;
using System.Linq;
using System.Text;
using Fdt;
using OEMFDTContainer.Runtime.Utilities.Fdt3;
using Xunit;

namespace RuntimeUtilities.Tests
{
    /// <summary>The FDT 3 data-type helpers and type-name parsing (048).</summary>
    public class Fdt3DatatypeTests
    {
        private static readonly BusProtocol IoLink = new BusProtocol(Guid.NewGuid(), "IO-Link");
        private static readonly BusProtocol Hart = new BusProtocol(Guid.NewGuid(), "HART");

        [Fact]
        public void ProtocolsAndCategoriesConvertAndMatch()
        {
            var categories = new[] { IoLink.ToBusCategory(BusCategory.CategoryType.Device), Hart.ToBusCategory(BusCategory.CategoryType.Device) };

            var protocols = categories.ToBusProtocolCollection();
            // Matching goes by protocol id: the IoLink id with a null name matches, and the
            // unknown id does not.
            var matches = protocols.GetMatches(new[] { new BusProtocol(IoLink.ProtocolId, null), new BusProtocol(Guid.NewGuid(), "Other") });
            // The matches become categories of the given type, here a single MasterOrGateway
            // category for IO-Link.
            var channelCategories = matches.ToBusCategoryList(BusCategory.CategoryType.MasterOrGateway);

            Assert.Equal(new[] { "IO-Link", "HART" }, protocols.Select(p => p.ProtocolName));
            Assert.Equal(new[] { IoLink.ProtocolId }, matches.Select(p => p.ProtocolId));
            Assert.Equal(BusCategory.CategoryType.MasterOrGateway, channelCategories.Single().Category);
            // Empty input converts to null rather than to an empty collection. Matching against an
            // empty list gives an empty result, and against null gives null.
            Assert.Null(new BusCategory[0].ToBusProtocolCollection());
            Assert.Null(new BusProtocol[0].ToBusCategoryList(BusCategory.CategoryType.Device));
            Assert.Empty(protocols.GetMatches(new BusProtocol[0]));
            Assert.Null(protocols.GetMatches(null));
        }

        [Fact]
        public void TypeParserResolvesAssemblyQualifiedNamesWhateverTheVersion()
        {
            // Both the generic argument and the outer type carry versions that are not loaded; the
            // parser still resolves them by name.
            var generic = "System.Collections.Generic.List`1[[Fdt.BusProtocol, Fdt, Version=9.9.9.9, Culture=neutral, PublicKeyToken=null]], mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
            var otherVersion = "System.Uri, System, Version=9.9.9.9, Culture=neutral, PublicKeyToken=b77a5c561934e089";

            Assert.Equal(typeof(System.Collections.Generic.List<BusProtocol>), TypeParser.GetType(generic));
            Assert.Equal(typeof(Uri), TypeParser.GetType(otherVersion));
            // The "[]" suffix resolves to the array type, and an unknown type name yields null
            // instead of throwing.
            Assert.Equal(typeof(BusProtocol[]), TypeParser.GetType("Fdt.BusProtocol[], Fdt, Version=9.9.9.9"));
            Assert.Null(TypeParser.GetType("Fdt.NoSuchType, Fdt"));
        }

        [Fact]
        public void TypeParserResolvesAPlainTypeName()
        {
            Assert.Equal(typeof(BusProtocol), TypeParser.GetType("Fdt.BusProtocol"));
        }

        [Fact]
        public void Fdt3AssemblyNameFixWritesTheTokenAtEachHartDdMatch()
        {
            var text = "x HartDD, Version=1.2.3.4, Culture=neutral, PublicKeyToken=null";
            var buffer = Encoding.ASCII.GetBytes(text);

            Fdt3DatatypeHelper.FixFdt3AssemblyNameVersion(buffer);

            Assert.Equal("x 89710c3460e73a85" + text.Substring(18), Encoding.ASCII.GetString(buffer));
        }
    }
}
