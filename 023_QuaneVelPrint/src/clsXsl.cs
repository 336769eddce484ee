/*
 * Fills printable text from XML and XSL files and runs XSLT to produce the print output. The
 * constructor builds a table of placeholder names, each with German fallback text. LoadXslFile
 * reads a stylesheet file through LoadXmlFile and replaces each $(placeholder) with text from the
 * "Print" section of clsShared.MainLanguage. TransformPrintDoc then picks a stylesheet, either one
 * embedded in the print XML or the given one with its xsl:param values set from registry print
 * settings. It passes that stylesheet to TransformXml, which returns the transformed text or an
 * empty string.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using IxmeLix5;
using Microsoft.VisualBasic;
using PWID;

namespace QuaneVel.Print
{

    class clsXsl
    {

        /// <summary>
        /// One substitution entry: the name written between "$(" and ")" in a stylesheet, and the
        /// text passed with it to the language lookup.
        /// </summary>
        struct XmlDictionary
        {
            public string placeholder;
            public string deftext;
        }

        /// <summary>
        /// Slot 0 is never filled, and the constructor writes from slot 1, so at most 100 entries
        /// fit.
        /// </summary>
        private XmlDictionary[] XslDict = new XmlDictionary[101];
        /// <summary>
        /// Index of the last filled slot, not the number of entries; LoadXslFile loops from 1 up to
        /// and including this value.
        /// </summary>
        private long XslDictCount = 1;

        public clsXsl()
        {
            // Each row is placeholder, fallback text. The second row is empty and "Device" appears
            // twice, so LoadXslFile looks that placeholder up twice.
            string[,] entries =
            {
                { "DeviceDescription", "Geräte Beschreibung" },
                { "", "" },
                { "Manufacturer", "Hersteller" },
                { "Device", "Gerät" },
                { "Description", "Beschreibung" },
                { "ProjectPath", "Projekt Pfad" },
                { "Unit", "Einheit" },
                { "Range", "Bereich" },
                { "LowerValue", "Untere Grenze" },
                { "UpperValue", "Obere Grenze" },
                { "Version", "Version" },
                { "Classification", "Klassifikation" },
                { "DeviceParameters", "Geräte-Parameter" },
                { "Name", "Name" },
                { "Value", "Wert" },
                { "State", "Status" },
                { "UnitList", "Einheit-Liste" },
                { "Tag", "Tag" },
                { "Address", "Adresse" },
                { "Channel", "Kanal" },
                { "DeviceTag", "Geräte Tag" },
                { "DeviceType", "Geräte Typ (DTM)" },
                { "Device", "Gerät" },
                { "Generated", "Erfasst" },
                { "LastChanged", "Letzte Änderung" },
                { "Comment", "Kommentar" },
                { "DevSpecData", "Geräte-spezifische Daten" }
            };

            for (int k = 0; k < entries.GetLength(0); k++)
            {
                // Incrementing before every row except the first puts row k in slot k+1. Row 0
                // goes to slot 1, and the 27th row goes to slot 27, which leaves XslDictCount at
                // 27.
                if (k > 0)
                {
                    XslDictCount++;
                }
                // Taking a ref to the array element writes the struct in place; a plain copy of
                // the struct would leave the array unchanged.
                ref var entry = ref XslDict[(int)XslDictCount];
                entry.placeholder = entries[k, 0];
                entry.deftext = entries[k, 1];
            }
        }

        // Load a XML file
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public string LoadXmlFile(string File, bool notfoundiserror = false, bool usetemplatepath = true)
        {
            string LoadXmlFileRet = default;
            try
            {
                int fileno;
                var filecontent = "";
                // With usetemplatepath the name is taken as relative and joined directly to
                // XMLTemplatePath, so that path must already end with a separator.
                if (usetemplatepath)
                {
                    File = clsShared.QuaneVelSystemInformation.XMLTemplatePath + File;

                }
                // A missing file is not an error here: filecontent stays "" and that is returned.
                if (clsFile.FileExist(File))
                {
                    fileno = FileSystem.FreeFile();
                    FileSystem.FileOpen(fileno, File, OpenMode.Binary, OpenAccess.Read, OpenShare.Default);
                    // The string is pre-sized to the file length in characters so that FileGet in
                    // binary mode fills exactly that many characters from the file.
                    filecontent = Strings.Space((int)FileSystem.LOF(fileno));
                    FileSystem.FileGet(fileno, ref filecontent);
                    FileSystem.FileClose(fileno);
                }
                LoadXmlFileRet = filecontent;
                return LoadXmlFileRet;
            }
            catch (Exception ex)
            {
                // Any I/O failure is swallowed, and the caller gets "", the same result as a
                // missing file.
                LoadXmlFileRet = "";
            }

            return LoadXmlFileRet;
        }

        /// <summary>
        /// Passes usetemplatepath false, so File must already be a full path. The result is the
        /// stylesheet text with all known placeholders filled in.
        /// </summary>
        public string LoadXslFile(string File, string name, bool notfoundiserror = true)
        {
            string result = LoadXmlFile(File, notfoundiserror, false);
            // $(DTMNAME) gets the caller's name after it goes through clsStringUtil.AnsiToHtml, as
            // every substituted value does, so the text can sit inside the XSL/HTML markup.
            result = clsStringUtil.ResolveString(result, "$(DTMNAME)", clsStringUtil.AnsiToHtml(name));
            long i;
            var loopTo = XslDictCount;
            // For each slot from 1 to XslDictCount, for example the slot holding "Unit", "$(Unit)"
            // is replaced by GetString("Print", "Unit", "Einheit"), with the fallback text as the
            // third argument.
            for (i = 1L; i <= loopTo; i++)
            {
                ref var argdict = ref XslDict[(int)i];
                result = clsStringUtil.ResolveString(result, "$(" + argdict.placeholder + ")",
                    clsStringUtil.AnsiToHtml(clsShared.MainLanguage.GetString("Print", argdict.placeholder, argdict.deftext)));
            }

            return result;
        }

        /// <summary>
        /// Returns the transformed print document, or "" when anything throws. ownstylesheet
        /// reports whether the stylesheet came from inside printXML rather than from stylestream.
        /// </summary>
        public string TransformPrintDoc(string printXML, string stylestream, [Optional][DefaultParameterValue(true)] bool fdtstyle, [Optional][DefaultParameterValue(false)] ref bool ownstylesheet)
        {
            string TransformPrintDocRet = "";
            try
            {
                PWDebug.TraceIn();
                var lclMasterPath = clsShared.QuaneVelSystemInformation.LocalMachineRegistryPath;
                clsXml xmlDoc = null;
                // Reset first so the caller sees true only when the embedded stylesheet below was
                // found and used.
                ownstylesheet = false;
                if (fdtstyle)
                {
                    XmlNode fdtstyle1 = default;
                    xmlDoc = new clsXml();
                    // Only this exact processing-instruction text is removed; any other spelling
                    // of it stays in printXML.
                    printXML = printXML.Replace("<?xml:stylesheet type=\"text/xsl\" href=\"DTMDocumentationStyle.xsl\"?>", "");
                    xmlDoc.XmlStream = printXML;
                    fdtstyle1 = xmlDoc.SelectSingleNode("x:FDT/x:DTMStyleForCompleteDocument");
                    // An embedded DTMStyleForCompleteDocument with non-empty content takes the
                    // place of the stylesheet passed in. In that case none of the registry
                    // settings below are applied.
                    if (fdtstyle1 != null && !string.IsNullOrEmpty(fdtstyle1.InnerXml))
                    {
                        stylestream = fdtstyle1.InnerXml;
                        ownstylesheet = true;
                    }
                }

                // Reached when fdtstyle is false or the print XML has no usable embedded
                // stylesheet; stylestream must then be a full xsl:stylesheet document.
                if (!ownstylesheet)
                {
                    XmlNode prod = default;
                    xmlDoc = new clsXml();
                    xmlDoc.XmlStream = stylestream;
                    prod = xmlDoc.SelectSingleNode("/xsl:stylesheet");
                    // Each registry value under Settings\Print, or the default given here, becomes
                    // the text of the matching top-level xsl:param. Every named param must exist
                    // in the stylesheet, because a missing one makes the assignment throw and the
                    // method returns "".
                    prod.SelectSingleNode("./xsl:param[@name = \"parParsView\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintParsView", "table");
                    prod.SelectSingleNode("./xsl:param[@name = \"parGridLines\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintGridLines", "1");
                    if (fdtstyle)
                    {
                        prod.SelectSingleNode("./xsl:param[@name = \"parDeviceDescr\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintDeviceDescr", "1");
                    }

                    prod.SelectSingleNode("./xsl:param[@name = \"parGraphics\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintGraphics", "1");
                    if (fdtstyle)
                    {
                        prod.SelectSingleNode("./xsl:param[@name = \"parParGroupTitle\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintParGroupTitle", "1");
                    }

                    prod.SelectSingleNode("./xsl:param[@name = \"parAttrNames\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintAttrNames", "1");
                    // Only the non-FDT stylesheet gets parDepthIndent (default "20"). The FDT one
                    // instead gets parDeviceDescr and parParGroupTitle above and the
                    // unit/status/range set below.
                    if (!fdtstyle)
                    {
                        prod.SelectSingleNode("./xsl:param[@name = \"parDepthIndent\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintDepthIndent", "20");
                    }

                    if (fdtstyle)
                    {
                        prod.SelectSingleNode("./xsl:param[@name = \"parUnit\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintUnit", "1");
                        prod.SelectSingleNode("./xsl:param[@name = \"parStatus\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintStatus", "1");
                        prod.SelectSingleNode("./xsl:param[@name = \"parRanges\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintRanges", "1");
                        prod.SelectSingleNode("./xsl:param[@name = \"parDescription\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintDescription", "1");
                        prod.SelectSingleNode("./xsl:param[@name = \"parUnitList\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintUnitList", "1");
                    }
                    else
                    {
                        prod.SelectSingleNode("./xsl:param[@name = \"parDeviceTag\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintDeviceTag", "1");
                        prod.SelectSingleNode("./xsl:param[@name = \"parAddress\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintAddress", "1");
                        prod.SelectSingleNode("./xsl:param[@name = \"parChannel\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintChannel", "1");
                        prod.SelectSingleNode("./xsl:param[@name = \"parDeviceType\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintDeviceType", "1");
                        // Unlike most flags, parDevice, parGenerated, parLastChanged and
                        // parComment default to "0", so these columns are off unless the registry
                        // turns them on.
                        prod.SelectSingleNode("./xsl:param[@name = \"parDevice\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintDevice", "0");
                        prod.SelectSingleNode("./xsl:param[@name = \"parManufacturer\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintManufacturer", "1");
                        prod.SelectSingleNode("./xsl:param[@name = \"parGenerated\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintGenerated", "0");
                        prod.SelectSingleNode("./xsl:param[@name = \"parLastChanged\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintLastChanged", "0");
                        prod.SelectSingleNode("./xsl:param[@name = \"parComment\"]", xmlDoc.NamespaceManager).InnerText = clsRegistry.GetSettingExt(lclMasterPath, @"Settings\Print", "PrintComment", "0");
                    }

                    // The edited stylesheet is written back out as text because TransformXml takes
                    // strings, not a parsed document.
                    stylestream = xmlDoc.DocumentElement.OuterXml;
                }

                var xslSource = stylestream;
                var xmlSource = printXML;
                var errortext = "";
                // The error text from TransformXml is only kept locally; a failed transform shows
                // up to the caller as "".
                TransformPrintDocRet = TransformXml(xslSource, xmlSource, ref errortext);
                PWDebug.TraceOut();
                return TransformPrintDocRet;
            }
            catch (Exception ex)
            {
                // Exceptions are reported through PWDebug.ShowException, and TraceOut is skipped
                // on this path.
                PWDebug.ShowException(ex);
            }

            return TransformPrintDocRet;
        }

        // Transform a printXML with a stylestream.
        private static string TransformXml(string xslstream, string srcxml, ref string errortext)
        {
            string TransformXmlRet = default;
            TransformXmlRet = "";
            errortext = "";
            // Strings.Len treats null as length 0, so an empty or null stylesheet gives "" without
            // trying to parse srcxml.
            if (Strings.Len(xslstream) != 0)
            {
                try
                {

                    // Create an XslTransform and XPathDocument.
                    var myXslTransform = new XslCompiledTransform();
                    TextReader strReader = new StringReader(srcxml);
                    // With XmlResolver set to null, the reader does not fetch external DTDs or
                    // entities that the source XML refers to.
                    var xmldata = new XPathDocument(new XmlTextReader(strReader) { XmlResolver = null });

                    // Transform the data.
                    var strbuilder = new StringBuilder();
                    TextWriter strWriter = new StringWriter(strbuilder);
                    // The stylesheet is read the same way, with no resolver, so xsl:include or
                    // xsl:import of outside files cannot be resolved while it loads.
                    myXslTransform.Load(new XmlTextReader(new StringReader(xslstream)) { XmlResolver = null });
                    // No XsltArgumentList is passed, so the stylesheet uses only the xsl:param
                    // values already written into its text.
                    myXslTransform.Transform(xmldata, null, strWriter);
                    TransformXmlRet = strbuilder.ToString();
                    PWDebug.ShowData(PWDebug.L0, " Transformed Response <" + TransformXmlRet + ">");
                }
                catch (Exception ex)
                {
                    // Parse, load and transform errors all end here: errortext holds the message
                    // and the result stays "".
                    errortext = ex.Message;
                    PWDebug.ShowData(PWDebug.L0, " Transform exception <" + ex.Message + ">");
                }
            }

            return TransformXmlRet;
        }

    }
}
