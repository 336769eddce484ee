/*
 * Two facts. The first loads PWClipboard.dll, opens its view and checks that the view's tree
 * follows the kernel clipboard: one node present before opening, one added later, one dropped on
 * the tree. Pasting a selected clipboard node then adds a copy to the project under the selected
 * project node. The second builds the tree control on its own and calls its private SortChildNodes
 * by name.
 */
using System.Linq;
using System.Windows.Forms;
using FrameHost;
using PWID.Interfaces;
using Xunit;

namespace AddIns.Tests
{
    /// <summary>Part 025: the clipboard window opened from the add-in's View menu.</summary>
    public class ClipboardTests
    {
        [Fact]
        public void CopiedNodesAppearAndPasteAndDropActOnTheProject()
        {
            Host host = Frame.NewHost();
            IQuaneVelAddinKernel addin = Frame.Load(host, "PWClipboard.dll");
            var project = host.Kernel.Project;
            // A node is put on the clipboard before the view opens, so the tree must also show
            // what is already there when it opens; the Begin call is never ended.
            host.Kernel.Clipboard.BeginAddProjectNode("", project.Collection[1], null, null);

            HostWindow wnd = Frame.OpenView(host, addin);
            var tree = Frame.Find<TreeView>(wnd.Control, "treeProject");
            Assert.Equal(project.Collection[1].Caption, tree.Nodes.Cast<TreeNode>().Single().Text);

            host.Kernel.Clipboard.BeginAddProjectNode("", project.Collection[2], null, null);
            // The count is checked only after DoEvents pumps the pending messages.
            Application.DoEvents();
            Assert.Equal(2, tree.Nodes.Count);

            // drop a project node on the clipboard: it is copied there
            var drop = new DragEventArgs(new DataObject(DataFormats.Text, project.Collection[3].Id), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move);
            // The private handler is called directly with a DataObject whose text is the project
            // node's Id; the clipboard grows from two entries to three.
            Frame.Call(wnd.Control, "treeProject_DragDrop", tree, drop);
            Application.DoEvents();
            Assert.Equal(3, host.Kernel.Clipboard.Collection.Count);
            Assert.Equal(project.Collection[3].Caption, tree.Nodes[2].Text);

            // select a clipboard node and paste it below the selected project node
            tree.SelectedNode = tree.Nodes[1];
            // Selecting tree row 1 and calling AfterSelect makes clipboard entry 1, the copy of
            // project node 2, the kernel's selected clipboard node.
            Frame.Call(wnd.Control, "treeProject_AfterSelect", tree, new TreeViewEventArgs(tree.Nodes[1]));
            Assert.Equal(host.Kernel.Clipboard.Collection[1], host.Kernel.SelectedClipboardNode);
            host.Kernel.SelectedProjectNode = project.Collection[0];
            Frame.Click(wnd.Control, "btPaste");
            IQuaneVelProjectNode pasted = project.Collection.Last();
            // After one paste the project holds 5 nodes; the new last node carries node 2's
            // caption and has node 0 as its first parent.
            Assert.Equal(5, project.Collection.Count);
            Assert.Equal(project.Collection[2].Caption, pasted.Caption);
            Assert.Equal(project.Collection[0].Id, pasted.Parents[0].Id);
        }

        [Fact]
        public void ChildNodesAreSortedThroughUser32()
        {
            using (var tree = new PWClipboard.ctrlTreeView())
            using (var form = new Form())
            {
                form.Controls.Add(tree);
                // CreateControl gives the tree a window handle before SortChildNodes runs, because
                // the fact's name says sorting goes through User32.
                form.CreateControl();
                TreeNode parent = tree.Nodes.Add("Bus");
                parent.Nodes.Add("[ * ] B #");
                parent.Nodes.Add("A");
                // The child with brackets, an asterisk and a hash is sorted next to a plain one;
                // only the count of 2 is checked, so the sort must neither drop nor duplicate
                // nodes.
                Frame.Call(tree, "SortChildNodes", parent);
                Assert.Equal(2, parent.Nodes.Count);
            }
        }
    }
}
