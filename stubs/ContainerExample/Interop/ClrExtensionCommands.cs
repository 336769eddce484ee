// Stand-in frame jobs: the container-to-surrogate messages (001) and the loading of
// DTM objects into child AppDomains (021 with 003).
using System;
using System.IO;
using System.Threading;
using AppDomainExtension;
using AppDomainExtension.Configuration;
using Fdt.ClrExtension;
using Fdt.ClrExtension.Common.Messages;
using Fdt.Dtm;
using Fdt.InteractionManagement.Configuration;

namespace ContainerExample.Commands
{
    public static class ClrExtensionCommands
    {
        /// <summary>
        /// Messages dtmRootPath className: packages a load request and an invoke request (string,
        /// byte array and object reference parameters) and an exception response into envelopes,
        /// unpacks them and prints what came back.
        /// </summary>
        public static int Messages(string[] args)
        {
            var loadingInfo = new DtmObjectLoadingInfo { DtmRootPath = args[0], DtmObjectRef = new DynamicClassReference { AssemblyName = "StandInDtm", ClassName = args[1] } };
            var load = (LoadDtmRequest)TransporterEnvelope.Package(new LoadDtmRequest { LoadingInfo = loadingInfo, UiCulture = "en-US" }).Unpackage();
            Console.WriteLine("load request: " + load.LoadingInfo.DtmRootPath + " " + load.LoadingInfo.DtmObjectRef.ClassName + " " + load.UiCulture);

            var target = new ObjectReference(Guid.NewGuid(), typeof(IDtm).AssemblyQualifiedName);
            var parameters = new[] { ParameterCarrier.Create("text"), ParameterCarrier.Create(new byte[] { 1, 2, 3 }), ParameterCarrier.Create(target) };
            var method = new MethodReference(MethodType.SynchronousMethod, "GetDtmRoleAccess", new[] { typeof(string).AssemblyQualifiedName }, typeof(IDtm).AssemblyQualifiedName);
            var invoke = (InvokeMethodRequest)TransporterEnvelope.Package(new InvokeMethodRequest(target, method, parameters)).Unpackage();
            Console.WriteLine("invoke request: " + invoke.Method.Name + " on " + invoke.Target.Id + (invoke.Target.Equals(target) ? " (same target)" : " (other target)"));
            foreach (var parameter in invoke.ParameterCarriers)
            {
                var value = ParameterCarrier.Resolve(parameter);
                Console.WriteLine("  parameter: " + (value is byte[] bytes ? BitConverter.ToString(bytes) : value));
            }

            var error = (InternalErrorResponse)TransporterEnvelope.Package(new InternalErrorResponse(new FileNotFoundException("no DTM", "dtm.dll"))).Unpackage();
            var exception = ExceptionInfo.Resolve(error.ExceptionInfo);
            Console.WriteLine("exception: " + exception.GetType().Name + ": " + exception.Message);
            return 0;
        }

        /// <summary>
        /// LoadDtm dtmRootPath [mode]: loads the stand-in DTM's classes in child AppDomains with the
        /// manager (mode: SharedAppDomain, OneAppDomainPerFdtObject, OneAppDomainPerDtm, Off),
        /// reads the device status through the DTM proxy and prints progress and result.
        /// </summary>
        public static int LoadDtm(string[] args)
        {
            var mode = args.Length > 1 ? (AppDomainCreationMode)Enum.Parse(typeof(AppDomainCreationMode), args[1]) : AppDomainCreationMode.SharedAppDomain;
            DtmObjectLoadingInfo Info(string className) => new DtmObjectLoadingInfo { DtmRootPath = args[0], DtmObjectRef = new DynamicClassReference { AssemblyName = "StandInDtm", ClassName = className } };
            using (var manager = new AppDomainExtensionManager(new AppDomainExtensionConfiguration { AppDomainCreationMode = mode }, new InteractionManagerConfiguration()))
            {
                var info = Info("StandInDtm.Fdt2.DeviceDtm");
                var dtm = manager.CreateDtmProxy(info);
                Console.WriteLine("DTM loaded from " + info.DtmRootPath + " as " + dtm.GetType().Name);
                var operations = dtm.OnlineOperations;
                var done = new ManualResetEvent(false);
                var asyncResult = operations.BeginReadDeviceStatus((progress, state) => Console.WriteLine("progress " + progress.Progress + "% (" + state + ")"), ar => done.Set(), "read status");
                done.WaitOne(10000);
                var status = operations.EndReadDeviceStatus(asyncResult);
                Console.WriteLine("device status: " + status.StatusFlag + " (" + status.Description + ")");
                Console.WriteLine("info builder: " + manager.CreateDtmInfoBuilderProxy(Info("StandInDtm.Fdt2.DtmInfoBuilder")).GetType().Name);
                Console.WriteLine("static function: " + manager.CreateStaticFunctionProxy(Info("StandInDtm.Fdt2.StaticFunction")).GetType().Name);
                Console.WriteLine("UI function: " + manager.CreateDtmUiFunctionProxy(Info("StandInDtm.Fdt2.ParameterControlFunction")).GetType().Name);
                ((IDisposable)dtm).Dispose();
            }

            Console.WriteLine("domains unloaded");
            return 0;
        }
    }
}
