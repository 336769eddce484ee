/*
 * Tests the app-domain extension in two ways. A DTM loaded in a child AppDomain is reached from
 * the test domain over remoting. A manager in AppDomainCreationMode.Off refuses to create proxies
 * or to change culture. StandInDtm copies the StandInDtm assembly into a new temp folder next to a
 * device.status file holding the given text. In the child domain, ChildDomainLoader builds an
 * interaction manager and a DtmMarshaller. The test domain wraps the returned marshaller in
 * DtmProxy and DtmLifetimeWrapper and calls the online operations through them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using AppDomainExtension;
using AppDomainExtension.Configuration;
using AppDomainExtension.LifetimeWrapper;
using AppDomainExtension.ObjectLoader;
using Fdt.ClrExtension;
using Fdt.Dtm;
using Fdt.InteractionManagement;
using Fdt.InteractionManagement.Configuration;
using Xunit;

public class AppDomainExtensionTests
{
    /// <summary>
    /// Only the creation mode is set; the interaction manager gets a default configuration.
    /// </summary>
    private static AppDomainExtensionManager Manager(AppDomainCreationMode mode) =>
        new AppDomainExtensionManager(new AppDomainExtensionConfiguration { AppDomainCreationMode = mode }, new InteractionManagerConfiguration());

    private static DtmObjectLoadingInfo StandInDtm(string status)
    {
        // Each call gets its own GUID folder, so two loading infos never share files.
        var folder = Path.Combine(Path.GetTempPath(), "standin-dtm-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.Copy(typeof(StandInDtm.Fdt2.DeviceDtm).Assembly.Location, Path.Combine(folder, "StandInDtm.dll"));
        File.WriteAllText(Path.Combine(folder, "device.status"), status);
        return new DtmObjectLoadingInfo { DtmRootPath = folder, DtmObjectRef = new DynamicClassReference { AssemblyName = "StandInDtm", ClassName = "StandInDtm.Fdt2.DeviceDtm" } };
    }

    /// <summary>
    /// Runs in the DTM's child domain what the loader's Create call runs there after its (WPF)
    /// initialisation: the interaction manager loads the DTM and a marshaller wraps it.
    /// </summary>
    public sealed class ChildDomainLoader : MarshalByRefObject
    {
        /// <summary>
        /// This runs inside the child domain, because the loader object was created there. The
        /// marshaller goes back to the caller as an IDtmRemoteable.
        /// </summary>
        internal IDtmRemoteable CreateDtmMarshaller(string dtmRootPath, string className)
        {
            var info = new DtmObjectLoadingInfo { DtmRootPath = dtmRootPath, DtmObjectRef = new DynamicClassReference { AssemblyName = "StandInDtm", ClassName = className } };
            var interactionManager = new InteractionManager(new InteractionManagerConfiguration());
            // The interaction manager is initialised before it loads the DTM.
            interactionManager.Initialize(true);
            return new DtmMarshaller(interactionManager.LoadDtm(info));
        }
    }

    [Fact]
    public void DtmInChildDomainAnswersWithProgressAndCallback()
    {
        // The child domain uses the same base directory, so it resolves the test and extension
        // assemblies from there.
        var domain = AppDomain.CreateDomain("dtm", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
        try
        {
            var info = StandInDtm("FdtMaintenance");
            // Because ChildDomainLoader derives from MarshalByRefObject, the test gets a proxy to
            // the object living in the child domain.
            var loader = (ChildDomainLoader)domain.CreateInstanceAndUnwrap(typeof(ChildDomainLoader).Assembly.FullName, typeof(ChildDomainLoader).FullName);
            var dtm = new DtmLifetimeWrapper(new DtmProxy(loader.CreateDtmMarshaller(info.DtmRootPath, info.DtmObjectRef.ClassName)));
            var progress = 0;
            var done = new ManualResetEvent(false);
            var operations = dtm.OnlineOperations;
            // The first callback keeps the last reported progress, the second sets the event, and
            // "state" must come back as AsyncState.
            var asyncResult = operations.BeginReadDeviceStatus((p, state) => progress = p.Progress, ar => done.Set(), "state");

            // The completion callback must arrive within ten seconds.
            Assert.True(done.WaitOne(10000));
            Assert.True(asyncResult.IsCompleted);
            Assert.Equal(StatusFlag.FdtMaintenance, operations.EndReadDeviceStatus(asyncResult).StatusFlag);
            // The last progress report before completion is 100.
            Assert.Equal(100, progress);
            Assert.Equal("state", asyncResult.AsyncState);

            // After Dispose, the wrapper must throw on any further access to the operations.
            dtm.Dispose();
            Assert.ThrowsAny<Exception>(() => dtm.OnlineOperations);
        }
        finally
        {
            // Unloading in finally removes the child domain even when an assertion failed.
            AppDomain.Unload(domain);
        }
    }

    [Fact]
    public void OffModeAndCultureChangeAreRefused()
    {
        using (var manager = Manager(AppDomainCreationMode.Off))
        {
            // In Off mode, creating a proxy throws InvalidOperationException, even with a valid
            // loading info.
            Assert.Throws<InvalidOperationException>(() => manager.CreateDtmProxy(StandInDtm("FdtOk")));
            Assert.Throws<NotSupportedException>(() => manager.ChangeCulture(CultureInfo.InvariantCulture));
        }
    }
}
