/*
 * Sorts a tree node's children by their displayed text using the native tree-view callback sort,
 * and stops reflected double-click notifications from reaching the base TreeView. SortChildNodes
 * stamps each child with its 1-based position through TVM_SETITEM and joins the trimmed child
 * texts into one separator-delimited string. It passes that string as a BSTR inside a TVSORTCB to
 * TVM_SORTCHILDRENCB. The native control then calls CompareNodes for each pair, and CompareNodes
 * uses the stamped positions to find each node's text in that string. WndProc answers NM_DBLCLK
 * itself instead of passing it on.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using IxmeLix5;

namespace PWClipboard
{
    public class ctrlTreeView : TreeView
    {
        /// <summary>
        /// Delimits the entries of the sort string that SortChildNodes builds and CompareNodes
        /// walks.
        /// </summary>
        private const string CSEP = "##|##";
        private const int TV_FIRST = 4352;
        private const int TVM_SETITEM = 4365; // {TV_FIRST + 13}
        private const int TVM_SORTCHILDRENCB = 4373; // {TV_FIRST + 21}
        private const int TVIF_TEXT = 1;
        private const int TVIF_IMAGE = 2;
        private const int TVIF_PARAM = 4;
        private const int TVIF_STATE = 8;
        private const int TVIF_HANDLE = 16;
        private const int TVIF_SELECTED_IMAGE = 32;
        private const int TVIF_CHILDREN = 64;
        private const int TVIF_INTEGRAL = 128;
        private const int TVIF_DI_SETITEM = 4096;
        private const int WM_NOTIFY = 78;
        private const int WM_USER = 1024;
        private const int OCM__BASE = 8192;
        /// <summary>
        /// This is WM_NOTIFY reflected back to the control: 8192 + 78 = 8270.
        /// </summary>
        private const int OCM_NOTIFY = 8270; // {OCM__BASE + WM_NOTIFY}
        private const int NM_FIRST = 0;
        private const int NM_CLICK = -2;
        private const int NM_DBLCLK = -3;

        [StructLayout(LayoutKind.Sequential)]
        private struct NMHDR
        {
            public int hwndFrom;
            public int idFrom;
            public int code;
        }

        /// <summary>
        /// Managed copy of the native tree item. SortChildNodes sets only mask, hItem and lParam;
        /// the other fields stay zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public uint state;
            public uint stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        /// <summary>
        /// Callback signature the native sort calls: the return is negative, zero or positive for
        /// less, equal or greater.
        /// </summary>
        public delegate int DelegateCompareNodes(IntPtr lParam1, IntPtr lParam2, IntPtr lParamSort);

        [StructLayout(LayoutKind.Sequential)]
        private struct TVSORTCB
        {
            public IntPtr hParent;
            public DelegateCompareNodes lpfnCompare;
            public IntPtr lParam;
        }

        /// <summary>
        /// Sends a TVITEM by reference. It is used only to write each child's lParam.
        /// </summary>
        [DllImport("user32", EntryPoint = "SendMessageA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        private static extern int SendMessageTVITEM(IntPtr hwnd, int wMsg, int wParam, ref TVITEM lParam);

        public ctrlTreeView()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// lParam1 and lParam2 are the 1-based positions stamped by SortChildNodes, not node
        /// objects. lParamSort is the BSTR of joined texts. For each position p, the loop calls
        /// NextString p-1 times on a fresh copy, and the result of one more call becomes that
        /// node's key. For example, p = 3 makes two discarded calls and then takes the third.
        /// </summary>
        private int CompareNodes(IntPtr lParam1, IntPtr lParam2, IntPtr lParamSort)
        {
            string sIn1;
            string sString1;
            string sString2;
            int i;
            int iResult = 0;
            // The whole string is read again on every comparison, so each call does work in
            // proportion to the number of children.
            sIn1 = Marshal.PtrToStringBSTR(lParamSort);
            sString1 = sIn1;
            for (i = 1; i <= lParam1.ToInt32() - 1; i++)
            {
                clsStringUtil.NextString(ref sString1, CSEP);
            }
            sString1 = clsStringUtil.NextString(ref sString1, CSEP);
            sString2 = sIn1;
            for (i = 1; i <= lParam2.ToInt32() - 1; i++)
            {
                clsStringUtil.NextString(ref sString2, CSEP);
            }
            sString2 = clsStringUtil.NextString(ref sString2, CSEP);
            // Binary, case-sensitive comparison. Equal keys leave iResult at 0.
            if (Operators.CompareString(sString1, sString2, false) < 0)
                iResult = -1;
            else if (Operators.CompareString(sString1, sString2, false) > 0)
                iResult = 1;
            return iResult;
        }

        /// <summary>
        /// Must run on a node whose handle exists, because every child's Handle is sent to the
        /// native control.
        /// </summary>
        internal void SortChildNodes(TreeNode node)
        {
            // Multiparenting Trick
            TVSORTCB tSortCB;
            IntPtr ptrComparisonStruct;
            Message msgSort;
            TreeNode vChildNode;
            TVITEM tItem = default;
            IntPtr pParam;
            var iNodeCounter = 0;
            string strChildSortOrder = "";
            // With only HANDLE and PARAM in the mask, TVM_SETITEM changes just the lParam of the
            // item named by hItem.
            tItem.mask = (TVIF_HANDLE | TVIF_PARAM);
            foreach (TreeNode vChildNode_loopVariable in node.Nodes)
            {
                vChildNode = vChildNode_loopVariable;
                // Positions start at 1 for the first child and follow the current order, matching
                // the entry order in strChildSortOrder.
                iNodeCounter = checked(iNodeCounter + 1);
                tItem.lParam = new IntPtr(iNodeCounter);
                tItem.hItem = vChildNode.Handle;
                string node_text = vChildNode.Text;
                // The "[ * ] " prefix and " #" suffix (CCHANGESIGN and CCONNECTSIGN) are removed,
                // so these markers do not affect the order. For example, "[ * ] Pump #" sorts as
                // "Pump".
                if (Strings.Left(node_text, Strings.Len("[ * ] ")) == "[ * ] ")
                {
                    node_text = Strings.Right(node_text, Strings.Len(node_text) - Strings.Len("[ * ] "));
                }
                if (Strings.Right(node_text, Strings.Len(" #")) == " #")
                {
                    node_text = Strings.Left(node_text, Strings.Len(node_text) - Strings.Len(" #"));
                }
                strChildSortOrder = strChildSortOrder + node_text + CSEP;
                SendMessageTVITEM(Handle, TVM_SETITEM, 0, ref tItem);
            }
            // With zero or one child there is nothing to sort, and nothing is allocated.
            if (iNodeCounter >= 2)
            {
                // A BSTR is used so that CompareNodes can read the string back with
                // PtrToStringBSTR.
                pParam = Marshal.StringToBSTR(strChildSortOrder);
                tSortCB.hParent = node.Handle;
                tSortCB.lpfnCompare = CompareNodes;
                tSortCB.lParam = pParam;
                // The struct is copied into unmanaged memory, and the delegate is marshalled as a
                // function pointer.
                ptrComparisonStruct = Marshal.AllocHGlobal(Marshal.SizeOf(tSortCB));
                Marshal.StructureToPtr(tSortCB, ptrComparisonStruct, false);
                msgSort = Message.Create(Handle, TVM_SORTCHILDRENCB, IntPtr.Zero, ptrComparisonStruct);
                // The message goes straight to the native control and runs synchronously, so every
                // CompareNodes call finishes before this returns.
                base.WndProc(ref msgSort);
                // Keeps the delegate reachable until the sort is done. Only after that are the
                // struct memory and the BSTR freed.
                GC.KeepAlive(tSortCB.lpfnCompare);
                Marshal.FreeHGlobal(ptrComparisonStruct);
                Marshal.FreeBSTR(pParam);
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == OCM_NOTIFY)
            {
                // If no header can be read, a zeroed NMHDR is used, and its code of 0 falls
                // through to the base handler.
                NMHDR nmHeader = (NMHDR)(m.GetLParam(typeof(NMHDR)) ?? new NMHDR());
                if (nmHeader.code == NM_DBLCLK)
                {
                    // Setting Result to 1 and returning without calling base means the base
                    // TreeView never processes the double-click.
                    m.Result = new IntPtr(1);
                    return;
                }
            }
            base.WndProc(ref m);
        }
    }
}
