using System;
using System.IO;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic;
using IoddDtmDevice;

// The interpreter keeps its services in static fields and holds one session at a time, as in the
// DTM process, so the tests run one after the other.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Interpreter.Tests
{
    /// <summary>
    /// Starts the interpreter the way the IODD DTM does: the COM entry object, initialized with the
    /// IODD folder, the schema folder and the host environment.
    /// </summary>
    internal sealed class DtmHost : IDisposable
    {
        internal const uint English = 1033;

        internal DtmHost(string ioddFolder = null)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            IoddFolder = ioddFolder ?? Path.Combine(baseDir, "Data", "IODD");
            SchemaFolder = Path.Combine(baseDir, "Schema");
            Environment = new HostEnvironment(Path.Combine(baseDir, "Config"));
            Interpreter = new DradeNia.DDInterpreter.Interpreter();
            Interpreter.Init(IoddFolder, SchemaFolder, English, Environment, InterpreterScenario.Fdt);
        }

        internal string IoddFolder { get; private set; }

        internal string SchemaFolder { get; private set; }

        internal HostEnvironment Environment { get; private set; }

        internal DradeNia.DDInterpreter.Interpreter Interpreter { get; private set; }

        /// <summary>Opens a session on the given device description and device, as the DTM does.</summary>
        internal ISession OpenSession(string ddFileName, IoLinkDevice device, PersistenceService persistence = null)
        {
            var environment = new SessionEnvironment(device, persistence ?? new PersistenceService());
            Guid id = Interpreter.SessionService.CreateSession(environment, new SessionCreateContext(ddFileName, UserRole.Maintenance, English));
            return Interpreter.SessionService.GetSessionById(id);
        }

        /// <summary>Ends the communication the way the DTM does and terminates the session.</summary>
        internal void CloseSession(ISession session, IoLinkDevice device)
        {
            session.PrepareToTerminateCommunicationRequest();
            Xunit.Assert.True(device.WaitUntilPreparedToTerminate(TimeSpan.FromSeconds(20)), "prepared to terminate");
            session.TerminateCommunication();
            Interpreter.SessionService.TerminateSession(session.Id);
        }

        public void Dispose()
        {
            Interpreter.Terminate();
        }
    }
}
