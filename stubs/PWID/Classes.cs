// Stand-in for the frame application's add-in interface assembly (PWID): data classes, event
// arguments, exceptions and the assembly attributes by which the frame finds an add-in.
using System;
using System.Drawing;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWID.Classes
{
    /// <summary>A menu entry an add-in offers; a click asks the add-in for the user interface of TypInfo.</summary>
    public partial class QuaneVelMenuItem
    {
        public QuaneVelMenuItem(bool enabled, string caption, bool isChecked, bool visible, Icon icon, string shortcut, QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            Enabled = enabled; Caption = caption; Checked = isChecked; Visible = visible;
            Icon = icon; Shortcut = shortcut; Typ = typ; TypInfo = typinfo;
        }
        public bool Enabled { get; private set; }
        public string Caption { get; private set; }
        public bool Checked { get; private set; }
        public bool Visible { get; private set; }
        public Icon Icon { get; private set; }
        public string Shortcut { get; private set; }
        public QuaneVelEnumUserinterfaceType Typ { get; private set; }
        public string TypInfo { get; private set; }
    }

    /// <summary>Names the control (optionally "assembly path|type name") the frame opens, and how.</summary>
    public partial class QuaneVelUserInterfaceInformation
    {
        public QuaneVelUserInterfaceInformation() : this("", QuaneVelEnumWindowDisplayTyp.Docked) { }
        public QuaneVelUserInterfaceInformation(string controlname) : this(controlname, QuaneVelEnumWindowDisplayTyp.Docked) { }
        public QuaneVelUserInterfaceInformation(string controlname, QuaneVelEnumWindowDisplayTyp displaytyp)
        {
            ControlName = controlname ?? "";
            DisplayTyp = displaytyp;
        }
        public string ControlName { get; private set; }
        public QuaneVelEnumWindowDisplayTyp DisplayTyp { get; private set; }
    }

    public partial class QuaneVelErrorDescriptor
    {
        public QuaneVelErrorDescriptor(string id, IQuaneVelDescriptor source, string description, DateTime timestamp)
        {
            Id = id; Source = source; Description = description; TimeStamp = timestamp;
        }
        public string Id { get; private set; }
        public IQuaneVelDescriptor Source { get; private set; }
        public string Description { get; private set; }
        public DateTime TimeStamp { get; private set; }
    }

    public partial class QuaneVelDiagnosisDataItem
    {
        public QuaneVelDiagnosisDataItem(IQuaneVelProjectNode node, QuaneVelEnumProjectNodeDiagnosisState state, DateTime timestamp)
        {
            Node = node; State = state; TimeStamp = timestamp;
        }
        public IQuaneVelProjectNode Node { get; private set; }
        public QuaneVelEnumProjectNodeDiagnosisState State { get; private set; }
        public DateTime TimeStamp { get; private set; }
    }

    public partial class QuaneVelProtocol
    {
        public QuaneVelProtocol(string id, string name) { Id = id; Name = name; }
        public string Id { get; private set; }
        public string Name { get; private set; }
    }
}

namespace PWID.EventArgs
{
    using PWID.Classes;

    public partial class QuaneVelEventBaseArgs : System.EventArgs
    {
        public QuaneVelEventBaseArgs() { }
    }

    public partial class QuaneVelEventCancelBaseArgs : QuaneVelEventBaseArgs
    {
        public bool Cancel { get; set; }
    }

    public partial class QuaneVelEventMenuChangedArgs : QuaneVelEventBaseArgs
    {
        public QuaneVelEventMenuChangedArgs(QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node) { MenuTyp = typ; Node = node; }
        public QuaneVelEnumMenuTyp MenuTyp { get; private set; }
        public IQuaneVelProjectNode Node { get; private set; }
    }

    public partial class QuaneVelEventActionBaseArgs : QuaneVelEventBaseArgs
    {
        public QuaneVelEventActionBaseArgs(string invokeid, bool success) { InvokeId = invokeid; Success = success; }
        public string InvokeId { get; private set; }
        public bool Success { get; private set; }
    }

    public partial class QuaneVelEventActionErrorDescriptorArgs : QuaneVelEventActionBaseArgs
    {
        public QuaneVelEventActionErrorDescriptorArgs(string invokeid, bool success, QuaneVelErrorDescriptor descriptor) : base(invokeid, success) { ErrorDescriptor = descriptor; }
        public QuaneVelErrorDescriptor ErrorDescriptor { get; private set; }
    }

    public partial class QuaneVelEventActionClipboardNodeArgs : QuaneVelEventActionBaseArgs
    {
        public QuaneVelEventActionClipboardNodeArgs(string invokeid, bool success, IQuaneVelClipboardNode node) : base(invokeid, success) { ClipboardNode = node; }
        public IQuaneVelClipboardNode ClipboardNode { get; private set; }
    }

    public partial class QuaneVelEventActionPersistentDataArgs : QuaneVelEventActionBaseArgs
    {
        public QuaneVelEventActionPersistentDataArgs(string invokeid, bool success, string data) : base(invokeid, success) { Data = data; }
        public string Data { get; private set; }
    }

    public partial class QuaneVelEventActionMoveProjectNodeArgs : QuaneVelEventActionBaseArgs
    {
        public QuaneVelEventActionMoveProjectNodeArgs(string invokeid, bool success, IQuaneVelProjectNode node, IQuaneVelProjectNode newparent) : base(invokeid, success) { Node = node; NewParent = newparent; }
        public IQuaneVelProjectNode Node { get; private set; }
        public IQuaneVelProjectNode NewParent { get; private set; }
    }

    public partial class QuaneVelEventProjectNodeArgs : QuaneVelEventBaseArgs
    {
        public QuaneVelEventProjectNodeArgs(IQuaneVelProjectNode node) { Node = node; }
        public IQuaneVelProjectNode Node { get; private set; }
    }

    public partial class QuaneVelEventDiagnosisDataItemArgs : QuaneVelEventBaseArgs
    {
        public QuaneVelEventDiagnosisDataItemArgs(QuaneVelDiagnosisDataItem item) { DataItem = item; }
        public QuaneVelDiagnosisDataItem DataItem { get; private set; }
    }

    public partial class QuaneVelEventWindowArgs : QuaneVelEventBaseArgs
    {
        public QuaneVelEventWindowArgs(IQuaneVelWindow window) { Window = window; }
        public IQuaneVelWindow Window { get; private set; }
    }
}

namespace PWID.Exceptions
{
    public partial class QuaneVelException : Exception
    {
        public QuaneVelException() { }
        public QuaneVelException(string message) : base(message) { }
        public QuaneVelException(string message, Exception inner) : base(message, inner) { }
    }
    public partial class QuaneVelExceptionInternalError : QuaneVelException
    {
        public QuaneVelExceptionInternalError() : base("Internal error") { }
        public QuaneVelExceptionInternalError(string message) : base(message) { }
    }
    public partial class QuaneVelExceptionUserCancel : QuaneVelException
    {
        public QuaneVelExceptionUserCancel() : base("Cancelled by the user") { }
        public QuaneVelExceptionUserCancel(string message) : base(message) { }
    }
    public partial class QuaneVelExceptionUserMessage : QuaneVelException
    {
        public QuaneVelExceptionUserMessage(string message) : base(message) { }
    }
    public partial class QuaneVelExceptionActionCancelled : QuaneVelException
    {
        public QuaneVelExceptionActionCancelled() : base("Action cancelled") { }
        public QuaneVelExceptionActionCancelled(string message) : base(message) { }
    }
    public partial class QuaneVelExceptionFunctionAlreadyRunning : QuaneVelException
    {
        public QuaneVelExceptionFunctionAlreadyRunning() : base("Function already running") { }
        public QuaneVelExceptionFunctionAlreadyRunning(string message) : base(message) { }
    }
}

namespace PWID.Interfaces
{
    /// <summary>Names the add-in class of an assembly, the product id and the class id; the frame creates that class.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed partial class QuaneVelAddinAttribute : Attribute
    {
        public QuaneVelAddinAttribute(Type addintype, string productid, string classid)
        {
            AddinType = addintype; ProductId = productid; ClassId = classid;
        }
        public Type AddinType { get; private set; }
        public string ProductId { get; private set; }
        public string ClassId { get; private set; }
    }

    /// <summary>Fields of the frame an add-in asks to be handed (by name) and the type it expects.</summary>
    public enum FieldNameList { ProjectNodesTreeView = 0, CatalogueTreeView = 1, MainForm = 2 }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed partial class QuaneVelObjectImportAttribute : Attribute
    {
        public QuaneVelObjectImportAttribute(FieldNameList field, Type fieldtype) { Field = field; FieldType = fieldtype; }
        public FieldNameList Field { get; private set; }
        public Type FieldType { get; private set; }
    }
}
