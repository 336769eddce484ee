using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PWID.Interfaces;

// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.

// Review the values of the assembly attributes

[assembly: AssemblyTitle("PWDiagnosisStateView")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("PWDiagnosisStateView")]
[assembly: AssemblyCopyright("Copyright ©  2005 Sample Controls Ltd. All rights reserved.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible
// to COM components. If you need to access a type in this assembly from
// COM, set the ComVisible attribute to true on that type.

[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM

[assembly: Guid("d73373ac-b3be-4065-8a89-a4af4807e1eb")]

// export addin creation information
[assembly: QuaneVelAddin(typeof(PWDiagnosisStateView.AddinBase), "6330D498-5B26-4D8E-B808-80D3C61AB1BC", "C8AC2041-0BCB-4268-84CE-E226F7734521")]
// import 1
[assembly: QuaneVelObjectImport(FieldNameList.ProjectNodesTreeView, typeof(TreeView))]
