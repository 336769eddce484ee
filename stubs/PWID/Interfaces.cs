// Stand-in for the frame application's add-in interface assembly (PWID): the interfaces that
// the add-ins implement or call, with the members the add-ins use. The frame host stand-in
// (stubs/FrameHost) implements the kernel side.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Threading;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;

namespace PWID.Interfaces
{
    public partial interface IQuaneVelDescriptor
    {
        string Id { get; }
        string Version { get; }
        QuaneVelEnumObjectTyp ObjectTyp { get; }
    }

    public partial interface IQuaneVelInfomation
    {
        string Name { get; }
        string Description { get; }
        string Company { get; }
        Icon Icon { get; }
        Icon CompanyIcon { get; }
    }

    public partial interface IQuaneVelAddinKernel
    {
        QuaneVelEnumAddinTyp AddinTyp { get; }
        int Language { get; }
        event EventHandler<QuaneVelEventMenuChangedArgs> MenuChangedEvent;
        IAsyncResult BeginInitialise(IQuaneVelUIKernel kernel, AsyncCallback callback, object state);
        bool EndInitialise(IAsyncResult asyncResult);
        IAsyncResult BeginGetMenu(QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node, AsyncCallback callback, object state);
        ReadOnlyCollection<QuaneVelMenuItem> EndGetMenu(IAsyncResult asyncResult);
        IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state);
        bool EndSetLanguage(IAsyncResult asyncResult);
        IAsyncResult BeginStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state);
        string EndStartApplication(IAsyncResult asyncResult);
        IAsyncResult BeginTerminateApplication(string refid, AsyncCallback callback, object state);
        bool EndTerminateApplication(IAsyncResult asyncResult);
        IAsyncResult BeginUnload(AsyncCallback callback, object state);
        bool EndUnload(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelControlInformation
    {
        IAsyncResult BeginGetUserInterfaceInfo(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state);
        QuaneVelUserInterfaceInformation EndGetUserInterfaceInfo(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelControl
    {
        Size StandardSize { get; }
        IAsyncResult BeginInitialise(IQuaneVelWindow wnd, IQuaneVelDescriptor srcobj, QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state);
        bool EndInitialise(IAsyncResult asyncResult);
        IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state);
        bool EndSetLanguage(IAsyncResult asyncResult);
        IAsyncResult BeginUnload(AsyncCallback callback, object state);
        bool EndUnload(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelControl1
    {
        IAsyncResult BeginShow(AsyncCallback callback, object state);
        void EndShow(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelControl2
    {
        bool RestoreModalWindowPosition { get; }
    }

    public partial interface IQuaneVelWindow : IQuaneVelDescriptor
    {
        IAsyncResult BeginSetCaption(string invokeid, string caption, AsyncCallback callback, object state);
        IAsyncResult BeginUnload(string invokeid, AsyncCallback callback, object state);
    }

    public partial interface IQuaneVelWindow1 : IQuaneVelWindow
    {
        CancellationToken ProgressCancellationToken { get; }
        IAsyncResult BeginProgress(float progress, string text, AsyncCallback callback = null, object state = null);
        IAsyncResult BeginUnload(string invokeid, bool verbose, AsyncCallback callback, object state);
    }

    public partial interface IQuaneVelGUIThreadInvoker
    {
        IAsyncResult BeginInvoke(Delegate method, params object[] args);
        object EndInvoke(IAsyncResult asyncResult);
        bool InvokeRequired { get; }
    }

    public partial interface IQuaneVelUIKernel
    {
        IQuaneVelKernel QuaneVelKernel { get; }
        IQuaneVelSystemInformation SystemInformation { get; }
        IQuaneVelGUIThreadInvoker GUIThreadInvoker { get; }
        IQuaneVelAction Action { get; }
        IQuaneVelWindow GetWindow(string id);
        /// <summary>Opens a modal window with the user interface that source (an add-in, or the UI kernel handed to an add-in) names for typ/typinfo.</summary>
        IAsyncResult BeginShowModalWindow(string windowid, object source, QuaneVelEnumUserinterfaceType typ, string typinfo, IQuaneVelProjectNode node, AsyncCallback callback, object state);
        string EndShowModalWindow(IAsyncResult asyncResult);
        IAsyncResult BeginShowMessageBox(string invokeid, IQuaneVelDescriptor source, string message, string title, QuaneVelEnumMessageTypes typ, AsyncCallback callback, object state);
        QuaneVelEnumMessageReturn EndShowMessageBox(IAsyncResult asyncResult);
        IAsyncResult BeginShowProgressWindow(string invokeid, IQuaneVelDescriptor source, string title, EventHandler<QuaneVelEventWindowArgs> action, AsyncCallback callback, object state);
        void EndShowProgressWindow(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelUIKernel2 : IQuaneVelUIKernel
    {
        bool WPFUiSupported { get; }
    }

    public partial interface IQuaneVelSystemInformation
    {
        string Path { get; }
        string CommonAppSettingsPath { get; }
        string KeySettings { get; }
        string LocalMachineRegistryPath { get; }
        string XSLTemplatePath { get; }
        string XMLTemplatePath { get; }
    }

    public partial interface IQuaneVelKernel
    {
        IQuaneVelUIKernel UserInterface { get; }
        IQuaneVelErrorHandler ErrorHandler { get; }
        IQuaneVelProject Project { get; }
        IQuaneVelCatalogue Catalogue { get; }
        IQuaneVelClipboard Clipboard { get; }
        IQuaneVelDiagnosis Diagnosis { get; }
        IQuaneVelAction Action { get; }
        QuaneVelEnumUserRole UserRole { get; }
        IQuaneVelProjectNode SelectedProjectNode { get; }
        IQuaneVelClipboardNode SelectedClipboardNode { get; }
        IAsyncResult BeginSetSelectedClipboardNode(string invokeid, IQuaneVelClipboardNode node, AsyncCallback callback, object state);
    }

    public partial interface IQuaneVelAction
    {
        IAsyncResult BeginOpenProject(string invokeid, string projectname, QuaneVelEnumSaveMode savemode, QuaneVelEnumErrorMode errormode, AsyncCallback callback, object state);
        bool EndOpenProject(IAsyncResult asyncResult);
        IAsyncResult BeginNewProject(string invokeid, string projectname, QuaneVelEnumSaveMode savemode, QuaneVelEnumErrorMode errormode, AsyncCallback callback, object state);
        bool EndNewProject(IAsyncResult asyncResult);
        void ProjectAddClipboardNode(string invokeid, IQuaneVelProjectNode parent, IQuaneVelClipboardNode node);
        void ClipboardAddProjectNode(string invokeid, IQuaneVelProjectNode node);
    }

    public partial interface IQuaneVelAction2 : IQuaneVelAction
    {
        IAsyncResult BeginScanDeviceCatalogue(string invokeid, CancellationToken canceltoken, string dtmrootpath, AsyncCallback callback, object state);
        bool EndScanDeviceCatalogue(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelErrorHandler
    {
        ReadOnlyCollection<QuaneVelErrorDescriptor> Collection { get; }
        event EventHandler<QuaneVelEventActionErrorDescriptorArgs> AddEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> AcknowledgeEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> ClearEvent;
        IAsyncResult BeginAdd(string invokeid, IQuaneVelDescriptor source, string description, AsyncCallback callback, object state);
        IAsyncResult BeginAcknowledge(string invokeid, AsyncCallback callback, object state);
        IAsyncResult BeginClear(string invokeid, AsyncCallback callback, object state);
    }

    public partial interface IQuaneVelDiagnosis
    {
        event EventHandler<QuaneVelEventDiagnosisDataItemArgs> ProjectNodeDiagnosisUpdateEvent;
    }

    public partial interface IQuaneVelProject
    {
        ReadOnlyCollection<IQuaneVelProjectNode> Collection { get; }
        IQuaneVelProjectNode GetProjectNode(string id);
        IAsyncResult BeginUploadNode(string invokeid, string nodeid, bool recursive, bool verbose, AsyncCallback callback, object state);
        bool EndUploadNode(IAsyncResult asyncResult);
        IAsyncResult BeginConnectNode(string invokeid, string nodeid, bool verbose, AsyncCallback callback, object state);
        bool EndConnectNode(IAsyncResult asyncResult);
        IAsyncResult BeginDisconnectNode(string invokeid, string nodeid, bool verbose, AsyncCallback callback, object state);
        bool EndDisconnectNode(IAsyncResult asyncResult);
        IAsyncResult BeginRemoveProjectNode(string invokeid, string nodeid, AsyncCallback callback, object state);
        bool EndRemoveProjectNode(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelProjectNode : IQuaneVelDescriptor
    {
        string Caption { get; }
        Icon Icon { get; }
        string DeviceName { get; }
        string Tagname { get; }
        string Address { get; }
        QuaneVelEnumProjectNodeTyp NodeTyp { get; }
        QuaneVelEnumNodeOnlineState OnlineState { get; }
        ReadOnlyCollection<IQuaneVelProjectNode> Parents { get; }
        IQuaneVelCatalogueNode CatalogueObject { get; }
        IAsyncResult BeginGetObjectPointer(string invokeid, AsyncCallback callback, object state);
        object EndGetObjectPointer(IAsyncResult asyncResult);
        IAsyncResult BeginReleaseObjectPointer(string invokeid, AsyncCallback callback, object state);
        void EndReleaseObjectPointer(IAsyncResult asyncResult);
        IAsyncResult BeginAddObjectCallbackObserver(string invokeid, object observer, AsyncCallback callback, object state);
        bool EndAddObjectCallbackObserver(IAsyncResult asyncResult);
        IAsyncResult BeginRemoveObjectCallbackObserver(string invokeid, object observer, AsyncCallback callback, object state);
        bool EndRemoveObjectCallbackObserver(IAsyncResult asyncResult);
        IAsyncResult BeginGetPrintStream(string invokeid, QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state);
        string EndGetPrintStream(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelCatalogue : IQuaneVelNodePersistentData
    {
        ReadOnlyCollection<IQuaneVelCatalogueNode> Collection { get; }
    }

    public partial interface IQuaneVelCatalogueNode : IQuaneVelDescriptor
    {
        string Name { get; }
        string Description { get; }
        Icon Icon { get; }
        Bitmap DeviceBitmap { get; }
        string Vendor { get; }
        string Group { get; }
        string SpecVersion { get; }
        string DeviceTypeId { get; }
        string DeviceTypeVersion { get; }
        string DeviceTypeVersionDate { get; }
        string DTMId { get; }
        string DTMVersion { get; }
        string DTMVersionDate { get; }
        string ProgId { get; }
        string DtmRootPath { get; }
        ReadOnlyCollection<QuaneVelProtocol> RequiredProtocols { get; }
        ReadOnlyCollection<QuaneVelProtocol> SupportedProtocols { get; }
        bool UseCaseSupported(QuaneVelEnumDeviceUseCase usecase);
    }

    /// <summary>The version texts the frame shows for a catalogue node: "version (date)", or the version alone.</summary>
    public static partial class QuaneVelCatalogueNodeExtensions
    {
        public static string DeviceTypeVersionDisplayString(this IQuaneVelCatalogueNode node)
        {
            return VersionText(node.DeviceTypeVersion, node.DeviceTypeVersionDate);
        }

        public static string DTMVersionDisplayString(this IQuaneVelCatalogueNode node)
        {
            return VersionText(node.DTMVersion, node.DTMVersionDate);
        }

        private static string VersionText(string version, string date)
        {
            return string.IsNullOrEmpty(date) ? (version ?? "") : (version ?? "") + " (" + date + ")";
        }
    }

    public partial interface IQuaneVelCatalogueNodeInfo
    {
        IAsyncResult BeginGetIdentificationInformation(string invokeid, string protocolid);
        object EndGetIdentificationInformation(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelClipboard
    {
        ReadOnlyCollection<IQuaneVelClipboardNode> Collection { get; }
        IQuaneVelClipboardNode GetClipboardNode(string id);
        event EventHandler<QuaneVelEventActionClipboardNodeArgs> AddClipboardNodeEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> ClearEvent;
        IAsyncResult BeginAddProjectNode(string invokeid, IQuaneVelProjectNode node, AsyncCallback callback, object state);
        string EndAddProjectNode(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelClipboardNode : IQuaneVelDescriptor
    {
        string Caption { get; }
        Icon Icon { get; }
        bool Visible { get; }
        ReadOnlyCollection<IQuaneVelClipboardNode> Parents { get; }
        IQuaneVelCatalogueNode CatalogueObject { get; }
    }

    /// <summary>A named node of a project's persistent data tree, with a value (text or bytes) and child nodes.</summary>
    public partial interface IQuaneVelPersistentDataItem
    {
        string Name { get; }
        object Value { get; set; }
        ReadOnlyCollection<IQuaneVelPersistentDataItem> Items { get; }
        /// <summary>The child of that name, or null.</summary>
        IQuaneVelPersistentDataItem GetItem(string name);
        /// <summary>The child of that name, created when missing.</summary>
        IQuaneVelPersistentDataItem AddItem(string name);
        /// <summary>Sets the value of the child of that name (created when missing) and returns it.</summary>
        IQuaneVelPersistentDataItem AddItem(string name, object value);
        bool RemoveItem(string name);
    }

    public partial interface IQuaneVelNodePersistentData
    {
        event EventHandler<QuaneVelEventActionPersistentDataArgs> GetPersistentDataEvent;
        event EventHandler<QuaneVelEventActionBaseArgs> SetPersistentDataEvent;
        IAsyncResult BeginGetPersistentData(string invokeid, IQuaneVelDescriptor Descriptor, AsyncCallback callback, object state);
        string EndGetPersistentData(IAsyncResult asyncResult);
        IAsyncResult BeginSetPersistentData(string invokeid, IQuaneVelDescriptor Descriptor, string data, AsyncCallback callback, object state);
        bool EndSetPersistentData(IAsyncResult asyncResult);
    }

    public partial interface IQuaneVelUpdateInfo
    {
    }

    public partial interface IQuaneVelUpdateManager
    {
        ReadOnlyCollection<IQuaneVelUpdateInfo> Collection { get; }
        IQuaneVelUpdateInfo GetUpdateInfo(IQuaneVelDescriptor sourceobject);
        IQuaneVelUpdateInfo GetUpdateInfo(QuaneVelEnumUpdateInfoType infotype, string id);
        DateTime? LastUpdate { get; }
        IQuaneVelCatalogue UpdateCatalogue { get; }
        event EventHandler<QuaneVelEventBaseArgs> StateProgressChanged;
        event EventHandler<QuaneVelEventBaseArgs> UpdateInfoChanged;
        IAsyncResult BeginRefresh(bool verbose, AsyncCallback callback, object state);
        bool EndRefresh(IAsyncResult asyncResult);
        IAsyncResult BeginStartResumeDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, object state);
        bool EndStartResumeDownload(IAsyncResult asyncResult);
        IAsyncResult BeginPauseDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, object state);
        bool EndPauseDownload(IAsyncResult asyncResult);
        IAsyncResult BeginDiscardPackageDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, object state);
        bool EndDiscardPackageDownload(IAsyncResult asyncResult);
        IAsyncResult BeginInstall(IQuaneVelUpdateInfo package, AsyncCallback callback, object state);
        void EndInstall(IAsyncResult asyncResult);
    }
}

namespace PWID.Intern.Interfaces
{
    using PWID.Interfaces;

    public partial interface IQuaneVelDeviceInt
    {
        bool CatalogueUpdateRequired { get; }
        int Language { get; }
        event EventHandler<QuaneVelEventProjectNodeArgs> CreatedNodeEvent;
        event EventHandler<QuaneVelEventProjectNodeArgs> DeletedNodeEvent;
        event EventHandler<QuaneVelEventActionMoveProjectNodeArgs> MovedNodeEvent;
        IAsyncResult BeginInitialise(IQuaneVelKernel kernel, AsyncCallback callback, object state);
        bool EndInitialise(IAsyncResult asyncResult);
        IAsyncResult BeginTerminate(AsyncCallback callback, object state);
        void EndTerminate(IAsyncResult asyncResult);
        IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state);
        bool EndSetLanguage(IAsyncResult asyncResult);
        IAsyncResult BeginRegisterType(Type type, AsyncCallback callback, object state);
        bool EndRegisterType(IAsyncResult asyncResult);
        IAsyncResult BeginGetCatalogueNodes(CancellationToken canceltoken, AsyncCallback callback, object state);
        ReadOnlyCollection<IQuaneVelCatalogueNode> EndGetCatalogueNodes(IAsyncResult asyncResult);
        IAsyncResult BeginCatalogueScanFinished(AsyncCallback callback, object state, bool success);
        void EndCatalogueScanFinished(IAsyncResult asyncResult);
        IAsyncResult BeginCreateCatalogueNodeFromBlob(string data, AsyncCallback callback, object state);
        IQuaneVelCatalogueNode EndCreateCatalogueNodeFromBlob(IAsyncResult asyncResult);
        IAsyncResult BeginCreateNode(IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cataloguenode, bool triggersetdeviceaddress, AsyncCallback callback, object state);
        IQuaneVelProjectNode EndCreateNode(IAsyncResult asyncResult);
        IAsyncResult BeginCreateNodeFromBlob(IQuaneVelProjectNode parentnode, IQuaneVelPersistentDataItem data, AsyncCallback callback, object state);
        IQuaneVelProjectNode EndCreateNodeFromBlob(IAsyncResult asyncResult);
        IAsyncResult BeginCreateNodeFromClipboard(IQuaneVelProjectNode parentnode, IQuaneVelClipboardNode clipnode, bool rootnode, AsyncCallback callback, object state);
        IQuaneVelProjectNode EndCreateNodeFromClipboard(IAsyncResult asyncResult);
        IAsyncResult BeginDeleteNode(IQuaneVelProjectNode node, bool deletepermanent, AsyncCallback callback, object state);
        bool EndDeleteNode(IAsyncResult asyncResult);
        IAsyncResult BeginDestroyProject(bool force, AsyncCallback callback, object state);
        bool EndDestroyProject(IAsyncResult asyncResult);
        IAsyncResult BeginExchangeProjectNode(IQuaneVelProjectNode prjnod, IQuaneVelCatalogueNode cataloguenod, AsyncCallback callback, object state);
        IQuaneVelProjectNode EndExchangeProjectNode(IAsyncResult asyncResult);
        IAsyncResult BeginCreatePersistentObjectFromPW4Data(IQuaneVelPersistentDataItem dataitem, string id, string parentid, string parentdtmid, string parentchannelname, ReadOnlyCollection<string> childrendtmids, string data, AsyncCallback callback, object state);
        bool EndCreatePersistentObjectFromPW4Data(IAsyncResult asyncResult);
        IAsyncResult BeginMoveNode(IQuaneVelProjectNode node, IQuaneVelProjectNode newparentnode, AsyncCallback callback, object state);
        bool EndMoveNode(IAsyncResult asyncResult);
    }
}

// Namespaces of the frame's assembly that add-ins import without using a type of them.
namespace PWID.Types { internal static partial class NamespaceMarker { } }
namespace PWID.Utilities { internal static partial class NamespaceMarker { } }
namespace PWID.CoreServices { internal static partial class NamespaceMarker { } }
namespace PWID.DescriptorInterfaces { internal static partial class NamespaceMarker { } }
