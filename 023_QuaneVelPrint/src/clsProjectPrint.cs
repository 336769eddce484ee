/*
 * Writes indented XML into a string with a PROJECT root element. Nodes without parents are written
 * first. Each node is followed recursively by its children, so the output is in depth-first tree
 * order. Every NODE element is closed before its children are written, so all NODEs are flat
 * siblings and the hierarchy is carried only by the depth attribute.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PWID.Enumerations;
using PWID.Interfaces;

namespace QuaneVel.Print
{
    /// <summary>
    /// Builds the project print XML (one NODE per project node, in tree order) that
    /// QuaneVelSTYLE.XSL turns into the project print.
    /// </summary>
    public static class clsProjectPrint
    {
        public static string GetProjectPrintStream()
        {
            // With no kernel or no project, the result is an empty string, not an empty PROJECT
            // document.
            if (clsShared.SOLRIREL == null || clsShared.SOLRIREL.Project == null)
                return "";

            var nodes = clsShared.SOLRIREL.Project.Collection;
            var text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("PROJECT");
                foreach (IQuaneVelProjectNode node in nodes)
                {
                    // Only nodes with a null or empty parent list start a tree at depth 0.
                    if (node.Parents == null || node.Parents.Count == 0)
                        WriteNode(writer, nodes, node, null, 0);
                }
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        private static void WriteNode(XmlWriter writer, IList<IQuaneVelProjectNode> nodes, IQuaneVelProjectNode node, IQuaneVelProjectNode parent, int depth)
        {
            IQuaneVelCatalogueNode catalogue = node.CatalogueObject;
            writer.WriteStartElement("NODE");
            writer.WriteAttributeString("depth", depth.ToString());
            writer.WriteAttributeString("caption", node.Caption ?? "");
            writer.WriteAttributeString("tag", node.Tagname ?? "");
            writer.WriteAttributeString("address", node.Address ?? "");
            // The channel column is filled only when the direct parent is an FDT channel node.
            writer.WriteAttributeString("channel", parent != null && parent.NodeTyp == QuaneVelEnumProjectNodeTyp.FdtChannel ? parent.Caption : "");
            writer.WriteAttributeString("devicetype", catalogue != null ? catalogue.Name : "");
            writer.WriteAttributeString("device", node.DeviceName ?? "");
            writer.WriteAttributeString("manufacturer", catalogue != null ? catalogue.Vendor : "");
            // The element is closed here, so for roots A, then B (child of A), then C (child of
            // B), the output is three sibling NODEs with depths 0, 1 and 2.
            writer.WriteEndElement();

            foreach (IQuaneVelProjectNode child in nodes)
            {
                // Only the first parent counts, so a node with several parents is printed once,
                // under its first parent. Every level scans the whole collection again.
                if (child.Parents != null && child.Parents.Count > 0 && child.Parents[0].Id == node.Id)
                    WriteNode(writer, nodes, child, node, depth + 1);
            }
        }
    }
}
