/*
 * Runs each diagnosis scanner that FdtDeviceObject creates against a simulated DiagnosisProject.
 * It checks the state reported both in the returned data item and through the kernel's update
 * event. Tests set device values on the project first, then call CreateScanner for a node and
 * StartDiagnosis, and wait on the async result. Protocol scans are also checked for the request
 * sequence and open connections on their channel. Cancellation, a second start, a node without a
 * channel and a communication error are checked for the exceptions they end with.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DiagnosisDevices;
using Fdt.Dtm;
using FrameHost;
using IxmeLix5;
using OEMFDTContainer.Runtime;
using PWDO_FDT.DiagnosisScan;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Exceptions;
using Xunit;

namespace DbAdapter.Tests
{
    /// <summary>The diagnosis scanners (031) as the frame's FDT device object runs them on project nodes.</summary>
    public class DiagnosisScanTests
    {
        private readonly Host m_Host = new Host(Path.GetTempPath()) { ShowWindows = false };
        private readonly DiagnosisProject m_Project;
        private readonly FdtDeviceObject m_Device;

        /// <summary>
        /// xUnit creates a new instance per test, so each test gets a fresh host, project and
        /// device object.
        /// </summary>
        public DiagnosisScanTests()
        {
            m_Project = new DiagnosisProject(m_Host);
            m_Device = new FdtDeviceObject(m_Host, new PersistenceRuntimeFrame(TextWriter.Null), Path.Combine(Path.GetTempPath(), "DtmCatalog.xml"));
        }

        /// <summary>
        /// Waits up to 10 s for the scan to end. EndInvoke then returns the item or throws the
        /// exception the scan ended with, which the Throws assertions below rely on.
        /// </summary>
        private static QuaneVelDiagnosisDataItem Wait(AsyncResult<QuaneVelDiagnosisDataItem> result)
        {
            Assert.True(result.AsyncWaitHandle.WaitOne(10000), "the scan did not end");
            return result.EndInvoke();
        }

        [Theory]
        [InlineData("fdt1", typeof(DiagnosisScanComponentFdt), QuaneVelEnumProjectNodeDiagnosisState.OutOfSpecification)]
        [InlineData("fdt2", typeof(DiagnosisScanComponentFdt2), QuaneVelEnumProjectNodeDiagnosisState.FUNC)]
        [InlineData("hart", typeof(DiagnosisScanComponentHart), QuaneVelEnumProjectNodeDiagnosisState.NOK)]
        [InlineData("profibus", typeof(DiagnosisScanComponentProfibus), QuaneVelEnumProjectNodeDiagnosisState.OffSpecification)]
        public void ScannerFittingTheNodeReadsTheDeviceState(string kind, Type scannerType, QuaneVelEnumProjectNodeDiagnosisState expected)
        {
            // All four devices are set on each run. Only the node picked below decides which value
            // is read.
            m_Project.Fdt1.State = (int)QuaneVelEnumProjectNodeDiagnosisState.OutOfSpecification;
            m_Project.Fdt2Status = StatusFlag.FdtMaintenance;
            m_Project.Hart.DeviceStatus = 0x80;
            m_Project.Profibus.Diagnosis = 0x00080000;
            // Any kind other than fdt1, fdt2 or hart falls through to the Profibus node.
            ProjectNode node = kind == "fdt1" ? m_Project.Fdt1Node : kind == "fdt2" ? m_Project.Fdt2Node : kind == "hart" ? m_Project.HartNode : m_Project.ProfibusNode;
            QuaneVelDiagnosisDataItem reported = null;
            var kernelReported = new ManualResetEvent(false);
            // The handler stores the item and signals, so the assertion can wait for the kernel
            // event even if it is raised on another thread.
            m_Host.Kernel.Diagnosis.ProjectNodeDiagnosisUpdateEvent += (s, e) => { reported = e.DataItem; kernelReported.Set(); };
            // The timestamp must lie between two seconds before the start and two seconds after
            // the scan returns.
            DateTime before = DateTime.Now.AddSeconds(-2);

            DiagnosisScanComponentBase scanner = m_Device.CreateScanner(node);
            Assert.IsType(scannerType, scanner);
            QuaneVelDiagnosisDataItem item = Wait(m_Device.StartDiagnosis(scanner));

            Assert.Same(node, item.Node);
            Assert.Equal(expected, item.State);
            Assert.InRange(item.TimeStamp, before, DateTime.Now.AddSeconds(2));
            Assert.True(kernelReported.WaitOne(5000));
            Assert.Equal(expected, reported.State);
        }

        [Fact]
        public void ProtocolScanDisconnectsAfterReadingThePaDiagnosis()
        {
            m_Project.Profibus.Diagnosis = 0;
            QuaneVelDiagnosisDataItem item = Wait(m_Device.StartDiagnosis(m_Device.CreateScanner(m_Project.ProfibusNode)));

            Assert.Equal(QuaneVelEnumProjectNodeDiagnosisState.OK, item.State);
            // The channel may still be closing after the result arrives. The loop therefore polls
            // up to 100 times at 50 ms, about 5 s, for the connection count to reach zero.
            for (int i = 0; i < 100 && m_Project.ProfibusChannel.OpenConnections > 0; i++) Thread.Sleep(50);
            Assert.Equal(0, m_Project.ProfibusChannel.OpenConnections);
            // The exact request order is one connect, one write, five reads, then the disconnect.
            Assert.Equal(new[] { "ConnectRequest", "WriteRequest", "ReadRequest", "ReadRequest", "ReadRequest", "ReadRequest", "ReadRequest", "DisconnectRequest" },
                m_Project.ProfibusChannel.Requests);
        }

        [Fact]
        public void SecondStartIsRefusedAndCancelEndsTheScanWithItsException()
        {
            // A device that does not respond keeps the scan running, so the second start and the
            // cancel both meet a live scan.
            m_Project.Fdt1.Responding = false;
            DiagnosisScanComponentBase scanner = m_Device.CreateScanner(m_Project.Fdt1Node);
            AsyncResult<QuaneVelDiagnosisDataItem> result = m_Device.StartDiagnosis(scanner);

            // A second start on the same scanner is refused while the first scan runs, whatever
            // result object it is given.
            Assert.Throws<QuaneVelExceptionFunctionAlreadyRunning>(() => scanner.StartDiagnosisUpdate(new AsyncResult<QuaneVelDiagnosisDataItem>(null, null)));
            // Cancel returns true while a scan is running and false once it has ended, as the last
            // assertion shows.
            Assert.True(scanner.CancelDiagnosisUpdate());

            Assert.Throws<QuaneVelExceptionActionCancelled>(() => Wait(result));
            // The cancel reaches the device exactly once.
            Assert.Equal(1, m_Project.Fdt1.CancelCount);
            Assert.False(scanner.CancelDiagnosisUpdate());
        }

        [Fact]
        public void CancelOfAProtocolScanAbortsTheConnection()
        {
            // A channel that does not answer keeps the protocol scan waiting. Cancelling then ends
            // it with an Abort request and no open connection.
            m_Project.HartChannel.Responding = false;
            DiagnosisScanComponentBase scanner = m_Device.CreateScanner(m_Project.HartNode);
            AsyncResult<QuaneVelDiagnosisDataItem> result = m_Device.StartDiagnosis(scanner);

            scanner.CancelDiagnosisUpdate();

            Assert.Throws<QuaneVelExceptionActionCancelled>(() => Wait(result));
            Assert.Equal("Abort", m_Project.HartChannel.Requests.Last());
            Assert.Equal(0, m_Project.HartChannel.OpenConnections);
        }

        [Fact]
        public void HartFailureBitOutranksOutOfSpecification()
        {
            // With 0x81 the result is NOK, the same as 0x80 gives in the theory above.
            m_Project.Hart.DeviceStatus = 0x81;
            QuaneVelDiagnosisDataItem item = Wait(m_Device.StartDiagnosis(m_Device.CreateScanner(m_Project.HartNode)));
            Assert.Equal(QuaneVelEnumProjectNodeDiagnosisState.NOK, item.State);
        }

        [Fact]
        public void ProfibusFailureInTheThirdDiagnosisByteIsNotOk()
        {
            // 0x00000100 gives Failure, whereas 0x00080000 gives OffSpecification in the theory
            // above.
            m_Project.Profibus.Diagnosis = 0x00000100;
            QuaneVelDiagnosisDataItem item = Wait(m_Device.StartDiagnosis(m_Device.CreateScanner(m_Project.ProfibusNode)));
            Assert.Equal(QuaneVelEnumProjectNodeDiagnosisState.Failure, item.State);
        }

        [Fact]
        public void Fdt2ScanReleasesTheObjectPointerOnce()
        {
            m_Project.Fdt2Status = StatusFlag.FdtOk;
            Wait(m_Device.StartDiagnosis(m_Device.CreateScanner(m_Project.Fdt2Node)));
            // The pointer count is back to zero after the scan, so each acquire of the object
            // pointer was matched by one release.
            Assert.Equal(0, m_Project.Fdt2Node.PointerCount);
        }

        [Fact]
        public void ProtocolScanOfADeviceNotOnAChannelEndsWithAnException()
        {
            // A HART node built directly rather than taken from the project, reusing the project's
            // catalogue object and HART device as its object pointer.
            var node = new ProjectNode("HART device", "PT-102", "4", m_Project.HartNode.CatalogueObject, null) { ObjectPointer = m_Project.Hart };
            // The scanner is constructed directly here instead of through CreateScanner.
            Assert.Throws<QuaneVelException>(() => Wait(m_Device.StartDiagnosis(new DiagnosisScanComponentHart(node))));
        }

        [Fact]
        public void CommunicationErrorOfTheDeviceEndsTheScanWithAnException()
        {
            // The device's error text must appear in the message of the exception the scan ends
            // with.
            m_Project.Fdt1.CommunicationError = "timeout";
            var e = Assert.Throws<QuaneVelException>(() => Wait(m_Device.StartDiagnosis(m_Device.CreateScanner(m_Project.Fdt1Node))));
            Assert.Contains("timeout", e.Message);
        }
    }
}
