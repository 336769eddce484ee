/*
 * Copies project databases into a target database on a background thread, converting the
 * engineering data of every DTM, topology node and project record along the way. Initialize sets
 * the target, and then one of two Begin methods stores the source in fields, creates a
 * DeferredAsyncResult and starts a worker thread. One worker reads a single project from an
 * IDBAdapter database; the other reads a list of projects from an IDBAdapter2 database. The
 * workers and their helpers share result, converter and the progress counters through fields,
 * check result for cancellation between records and report percentages through the progress
 * callback. When a worker ends, ReportCompletion records the outcome and signals the wait handle
 * that EndConvert blocks on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.BackwardCompatible;
using OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x;
using OEMFDTContainer.Runtime.Callbacks;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Persistence.ProjectConversion;

internal sealed class FdtDbAdapterConverter : IDbAdapterConverter
{

    //------------------------------------------------------------------------
    // Private member variables
    //------------------------------------------------------------------------

    private readonly IRuntimeFrame      frame  = null;
    /// <summary>
    /// Holds the same object as frame, seen as IBaseAspects; it is null when the frame does not
    /// implement that interface, and logging is then off.
    /// </summary>
    private readonly IBaseAspects       aspects = null;
    /// <summary>
    /// Set by DbAdapterConverterFactory at the start of each run, before any record is converted;
    /// every Convert and Copy helper uses it.
    /// </summary>
    private IEngineeringDataConverter   converter = null;
    private String             sourceProjectID = null;
    private IReadOnlyList<String>    projectList = null;
    private String             targetProjectID = null;
    private IDBAdapter2                 targetDatabase = null;
    private IDBAdapter                  sourceDatabase = null;
    private IDBAdapter2                 targetDatabase2 = null;
    /// <summary>
    /// Each Begin call replaces this, so an instance follows one conversion at a time; the worker
    /// reads it for cancellation and completes it.
    /// </summary>
    private DeferredAsyncResult         result = null;
    private Boolean                     conversionResult = false;
    /// <summary>
    /// Units done against units expected; each reported percentage is progress times 100 divided by
    /// the total, using integer division.
    /// </summary>
    private Int32                       conversionProgress = 0;
    private Int32                       conversionTotal    = 0;

    //------------------------------------------------------------------------
    // Constructor
    //------------------------------------------------------------------------        

    public FdtDbAdapterConverter(IRuntimeFrame runtimeFrame)
    {
        frame = runtimeFrame;
        aspects = runtimeFrame as IBaseAspects;
    }

    #region IDbAdapterConverter Members

    /// <summary>
    /// Must be called before either Begin method; both worker methods create their project records
    /// in targetDatabase, under targetProjectID unless several projects are converted.
    /// </summary>
    void IDbAdapterConverter.Initialize(String targetProjectID, IDBAdapter2 targetDatabase)
    {
        this.targetProjectID = targetProjectID;
        this.targetDatabase = targetDatabase;
    }

    /// <summary>
    /// Returns at once. The work runs on a new background thread, so it does not keep the process
    /// alive, and the caller's UI culture is copied to that thread.
    /// </summary>
    IAsyncResult IDbAdapterConverter.BeginConvertFdt1DbAdapter(String sourceProjectID, IDBAdapter sourceDatabase,
                                                               Fdt.ProgressCallback converteProjectDataCallback,
                                                               AsyncCallback asyncCallback, Object state)
    {
        this.sourceProjectID = sourceProjectID;
        this.sourceDatabase = sourceDatabase;
        result = new DeferredAsyncResult(state, converteProjectDataCallback, asyncCallback);
        Thread thread = new Thread(new ThreadStart(ConvertFdt1DbAdapter));
        thread.Name = StringResolver.ResolveString(-2066256530);
        thread.IsBackground = true;
        thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        thread.Start();
        return result;
    }

    /// <summary>
    /// The database passed as sourceDatabase is stored in targetDatabase2, and the worker reads the
    /// source projects from that field; new records still go to the targetDatabase set by
    /// Initialize.
    /// </summary>
    IAsyncResult IDbAdapterConverter.BeginConvertFdt2DbAdapter(IReadOnlyList<String> projectList, IDBAdapter2 sourceDatabase,
                                                               Fdt.ProgressCallback converteProjectDataCallback,
                                                               AsyncCallback asyncCallback, Object state)
    {
        this.projectList = projectList;
        this.targetDatabase2 = sourceDatabase;
        result = new DeferredAsyncResult(state, converteProjectDataCallback, asyncCallback);
        Thread thread = new Thread(new ThreadStart(ConvertFdt2DbAdapter));
        thread.Name = StringResolver.ResolveString(-2066256530);
        thread.IsBackground = true;
        thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        thread.Start();
        return result;
    }

    void IDbAdapterConverter.CancelConvert(IAsyncResult asyncResult)
    {
        // Only raises the cancel flag; the worker notices it at its next check between records and
        // first finishes the record it is working on. The handle must be one returned by a Begin
        // method, because it is cast to DeferredAsyncResult.
        lock (asyncResult)
        {
            ((DeferredAsyncResult)asyncResult).SetCanceled(true);
        }
    }

    Boolean IDbAdapterConverter.EndConvert(IAsyncResult asyncResult)
    {
        if (asyncResult == null)
            throw new ArgumentNullException(StringResolver.ResolveString(-2066256588));

        // Blocks until ReportCompletion signals the handle; the value returned is the
        // conversionResult that the worker handed to SetFinalized.
        asyncResult.AsyncWaitHandle.WaitOne();

        return ((DeferredAsyncResult)asyncResult).IsFinalized();
    }

    #endregion

    /// <summary>
    /// Worker for a single project: opens it read-only, creates the target project under
    /// targetProjectID, then converts DTMs, topology nodes and project data in that order, each
    /// step only while not canceled. The target record is disposed before the source record, and
    /// completion is reported even after an exception.
    /// </summary>
    private void ConvertFdt1DbAdapter()
    {
        IProjectRecord sourceProjectRecord = null;

        String startTime = StringResolver.ResolveString(-2066256583) + 
                                       DateTime.Now.ToShortDateString() + 
                                       StringResolver.ResolveString(-2066256429) + 
                                       DateTime.Now.ToLongTimeString();
        
        LogEvent(LogEventTypeEnum.Info, startTime);
        
        try
        {
            UserInformation userInformation = new UserInformation();

            conversionProgress = 0;
            ReportProgress(conversionProgress);

            // Open source project record for reading
            UserInformation[] users;
            sourceProjectRecord = sourceDatabase.GetProjectRecord(sourceProjectID, userInformation, DataAccessModeEnum.ReadOnly, out users);
            try
            {
                // On this path the source data is always treated as the V2X version, whereas the
                // list path asks the factory for each project's version.
                converter = new DbAdapterConverterFactory().CreateEngineeringDataConverter(frame, EngineeringDataVersions.V2X);
                // One unit per DTM and per topology node, plus two, so the total is at least 2 and
                // no division by zero occurs. Example: 3 DTMs and 2 nodes give 7; after the
                // records progress is 5 (71%), and the project step makes it 6 (85%). The extra
                // unit is never counted, so a full run always ends with the explicit report of 100
                // below.
                conversionTotal = (sourceProjectRecord.DTMTable.Count()           +
                                   sourceProjectRecord.TopologyTable.Count() + 2);

                IProjectRecord2 projectRecord2 = targetDatabase.CreateNewProjectRecord(targetProjectID, userInformation);
                try
                {
                    ConvertDtms(sourceProjectRecord, projectRecord2, userInformation);

                    if (!result.IsCanceled())
                    {
                        ConvertTopologies(sourceProjectRecord, projectRecord2, userInformation);
                    }

                    if (!result.IsCanceled())
                    {
                        conversionProgress = conversionProgress + 1;
                        Int32 progress = (conversionProgress * 100) / conversionTotal;
                        ReportProgress(progress);

                        CopyProjectData(sourceProjectRecord, projectRecord2, userInformation);
                    }
                
                    if (!result.IsCanceled())
                    {
                        conversionResult = true;

                        if (conversionProgress != conversionTotal)
                        {
                            ReportProgress(100);
                        }
                    }
                }
                finally
                {
                    // Close target project record
                    if (projectRecord2 != null)
                    {
                        projectRecord2.Dispose();
                    }
                }
            }
            finally
            {
                // Close source project record
                if (sourceProjectRecord != null)
                {
                    sourceProjectRecord.Dispose();
                }
            }
        }
        catch (Exception exception)
        {
            // Invalidate the converter if any
            // subsequent operations are executed.
            converter = null;

            // Conversion failed
            conversionResult = false;

            ReportException(exception);
        }

        // Log events about start and end
        String endTime = String.Format(StringResolver.ResolveString(-2066256421), 
                                       DateTime.Now.ToShortDateString(),
                                       DateTime.Now.ToLongTimeString(),
                                       conversionResult);
        LogEvent(LogEventTypeEnum.Info, endTime);

        ReportCompletion();
    }

    /// <summary>
    /// Worker for a list of projects. For each one it opens the project read-only, detects its
    /// engineering data version, creates a matching converter and converts its records into a new
    /// target project.
    /// </summary>
    private void ConvertFdt2DbAdapter()
    {
        IProjectRecord2 sourceProjectRecord = null;

        String startTime = StringResolver.ResolveString(-2066256583) +
                              DateTime.Now.ToShortDateString() +
                              StringResolver.ResolveString(-2066256429) +
                              DateTime.Now.ToLongTimeString();

        LogEvent(LogEventTypeEnum.Info, startTime);

        try
        {
            UserInformation userInformation = new UserInformation();

            conversionProgress = 0;
            ReportProgress(conversionProgress);
            // One progress unit per project, plus one per DTM and topology node, added as each
            // project is opened. An empty list gives a total of zero, but no division happens
            // because the loop body never runs.
            conversionTotal = projectList.Count;

            foreach (String sourceID in projectList)
            {
                UserInformation[] users;
                sourceProjectRecord = targetDatabase2.GetProjectRecord(sourceID, userInformation, DataAccessModeEnum.ReadOnly, out users);
                try
                {
                    // The project's own engineering data decides which converter handles all its
                    // records, so projects in one list can be converted by different converters.
                    Byte[] version = sourceProjectRecord.LoadEngineeringData();
                    DbAdapterConverterFactory converterFactory = new DbAdapterConverterFactory();
                    EngineeringDataVersions projectVersion = converterFactory.GetProjectEngineeringDataVersion(version);
                    converter = converterFactory.CreateEngineeringDataConverter(frame, projectVersion);
                    // Example: two projects, the first with 2 DTMs and 1 node, give a total of
                    // 2+3=5. The records reach 3 (60%) and the project step reaches 4 (80%). If
                    // the second project has 1 DTM, the total becomes 6 and progress ends at 6
                    // (100%), so no extra 100 is sent.
                    conversionTotal = conversionTotal + sourceProjectRecord.DTMTable.Count() + sourceProjectRecord.TopologyTable.Count();

                    // A single project is created under targetProjectID; of several, each keeps its own name.
                    IProjectRecord2 projectRecord2 = targetDatabase.CreateNewProjectRecord(projectList.Count == 1 ? targetProjectID : sourceID, userInformation);
                    try
                    {
                        // Each step is guarded because the cancel flag may be set during an
                        // earlier project; the loop still opens every remaining project and
                        // creates its target record.
                        if (!result.IsCanceled())
                        {
                            ConvertDtms(sourceProjectRecord, projectRecord2, userInformation);
                        }

                        if (!result.IsCanceled())
                        {
                            ConvertTopologies(sourceProjectRecord, projectRecord2, userInformation);
                        }

                        if (!result.IsCanceled())
                        {
                            CopyProjectData(sourceProjectRecord, projectRecord2, userInformation);
                        }

                        // Counted even when the steps were skipped by cancellation.
                        conversionProgress = conversionProgress + 1;
                        Int32 progress = (conversionProgress * 100) / conversionTotal;
                        ReportProgress(progress);
                    }
                    finally
                    {
                        // Close target project record
                        if (projectRecord2 != null)
                        {
                            projectRecord2.Dispose();
                        }
                    }
                }
                finally
                {
                    // Close source project record
                    if (sourceProjectRecord != null)
                    {
                        sourceProjectRecord.Dispose();
                    }
                }
            }

            // Read once after the loop, so a cancellation at any point during the run yields
            // false.
            conversionResult = !result.IsCanceled();

            if (conversionProgress != conversionTotal)
            {
                ReportProgress(100);
            }
        }
        catch (Exception exception)
        {
            // Conversion failed
            conversionResult = false;

            ReportException(exception);
        }

        // Log events about start and end
        String endTime = String.Format(StringResolver.ResolveString(-2066256421),
                                       DateTime.Now.ToShortDateString(),
                                       DateTime.Now.ToLongTimeString(),
                                       conversionResult);
        LogEvent(LogEventTypeEnum.Info, endTime);

        ReportCompletion();
    }        
    
    /// <summary>
    /// Builds one error entry: a resolved heading, then the message and stack trace of the
    /// exception and of each inner exception, outermost first, separated by blank lines.
    /// </summary>
    private void ReportException(Exception exception)
    {
        StringBuilder message = new StringBuilder(StringResolver.ResolveString(-2066256402));
        message.AppendLine();
        
        Exception currentException = exception;
        
        while (currentException != null)
        {
            message.AppendLine(currentException.Message);
            message.AppendLine(currentException.StackTrace);
            message.AppendLine();
            
            currentException = currentException.InnerException;
        }
        
        message.AppendLine();
        
        LogEvent(LogEventTypeEnum.Error, message.ToString());
    }

    private void LogEvent(LogEventTypeEnum eventType, String message)
    {
        // The safe cast yields null when aspects is null or does not implement
        // ILoggingAspectProvider; nothing is logged then.
        ILoggingAspectProvider loggingAspectProvider = aspects as ILoggingAspectProvider;

        if (loggingAspectProvider != null)
        {
            // The log entry names the runtime type of aspects as its source.
            loggingAspectProvider.EventLoggingAspect.LogEvent(eventType, aspects.GetType().Name, message);
        }
    }
    
    /// <summary>
    /// Order matters: the completed flag and the outcome are set before the handle is signaled, so
    /// a caller woken in EndConvert reads the final value. The async callback runs afterwards, on
    /// the worker thread. The cast assumes the handle of DeferredAsyncResult is an EventWaitHandle.
    /// </summary>
    private void ReportCompletion()
    {
        result.SetCompleted(true);
        result.SetFinalized(conversionResult);
        ((EventWaitHandle)result.AsyncWaitHandle).Set();
        ReportCompleted();
    }

    private void ReportCompleted()
    {
        if (result.GetCallback() != null)
        {
            result.GetCallback()(result);
        }
    }
    
    /// <summary>
    /// Skipped when no progress callback was given; the callback's second argument is always null.
    /// </summary>
    private void ReportProgress(Int32 progress)
    {
        if (result.GetProgressCallback() != null)
        {
            result.GetProgressCallback()(new Fdt.ProgressInfo(progress), null);
        }
    }

    //------------------------------------------------------------------------
    // Private methods
    //------------------------------------------------------------------------

    private void CopyProjectData(IProjectRecord sourceProjectRecord, IProjectRecord2 projectRecord2, UserInformation uInfo)
    {
        // The target record stays locked while data is written. A failure to read or save custom
        // attributes is ignored, so the engineering data is still copied. A conversion failure
        // propagates to the worker before Unlock is reached.
        UserInformation user;
        projectRecord2.Lock(uInfo, out user);

        try
        {
            String attributes = sourceProjectRecord.LoadCustomAttributes(sourceProjectRecord.ProjectID);
            if (attributes != null)
            {
                projectRecord2.SaveCustomAttributes(attributes);
            }
        }
        catch (Exception)
        { }

        Byte[] data = sourceProjectRecord.LoadEngineeringData(sourceProjectRecord.ProjectID);
        Byte[] newData = converter.ConvertProjectEngineeringData(data);
        projectRecord2.SaveEngineeringData(newData);

        projectRecord2.Unlock();
    }

    /// <summary>
    /// Same steps as the overload above, for IProjectRecord2 sources, whose load methods take no
    /// ID.
    /// </summary>
    private void CopyProjectData(IProjectRecord2 sourceProjectRecord, IProjectRecord2 projectRecord2, UserInformation uInfo)
    {
        UserInformation user;
        projectRecord2.Lock(uInfo, out user);

        try
        {
            String attributes = sourceProjectRecord.LoadCustomAttributes();
            if (attributes != null)
            {
                projectRecord2.SaveCustomAttributes(attributes);
            }
        }
        catch (Exception)
        { }

        Byte[] data = sourceProjectRecord.LoadEngineeringData();
        Byte[] newData = converter.ConvertProjectEngineeringData(data);
        projectRecord2.SaveEngineeringData(newData);

        projectRecord2.Unlock();
    }

    /// <summary>
    /// For each DTM: progress is counted before the record is handled, a target DTM with the same
    /// ID is created and locked, and its engineering data is converted. Its DTM data is stored as
    /// one instance-data record under a fixed resolved key, and custom attributes are copied when
    /// readable. Cancellation is checked only at the start of each DTM.
    /// </summary>
    private void ConvertDtms(IProjectRecord sourceProjectRecord, IProjectRecord2 projectRecord2, UserInformation uInfo)
    {
        for (Int32 dtmIndex = 0; dtmIndex < sourceProjectRecord.DTMTable.Count(); dtmIndex++)
        {
            if (result.IsCanceled())
                break;

            conversionProgress = conversionProgress + 1;
            Int32 progress = (conversionProgress * 100) / conversionTotal;
            ReportProgress(progress);
                
            String dtmId;

            IDTMRecord dtmRecord = sourceProjectRecord.DTMTable[dtmIndex];
            dtmId = dtmRecord.DTMID;

            IDTMRecord2 dtmRecord2 = projectRecord2.DTMTable.Add(dtmId);
            
            UserInformation user;
            dtmRecord2.Lock(uInfo, out user);

            Byte[] data = dtmRecord.LoadEngineeringData(dtmId);
            Byte[] newData = converter.ConvertDtmEngineeringData(data);
            dtmRecord2.SaveEngineeringData(newData);

            Byte[] dtmDataContent = dtmRecord.LoadDTMData(dtmId);
            IDTMInstanceData instanceData2 = dtmRecord2.InstanceData;
            instanceData2.Lock(uInfo, out user);
            // The source has a single DTM data block, so it becomes one record in the target's
            // instance-data list.
            IDTMInstanceDataRecord instanceData2Record =  instanceData2.AddRecord(StringResolver.ResolveString(-2066256499));
            instanceData2Record.WriteData(dtmDataContent);
            instanceData2.Unlock();                
            
            try
            {
                String attributes = dtmRecord.LoadCustomAttributes(dtmId);
                if (attributes != null)
                {
                    dtmRecord2.SaveCustomAttributes(attributes);
                }
            }
            catch (Exception)
            { }
                
            dtmRecord2.Unlock();
        }
    }

    /// <summary>
    /// Same pattern as ConvertDtms, keyed by NodeID: the node ID goes unchanged into the target
    /// table, while the node's engineering data passes through the converter.
    /// </summary>
    private void ConvertTopologies(IProjectRecord sourceProjectRecord, IProjectRecord2 projectRecord2, UserInformation uInfo)
    {
        for (Int32 topologyIndex = 0; topologyIndex < sourceProjectRecord.TopologyTable.Count(); topologyIndex++)
        {
            if (result.IsCanceled())
                break;

            conversionProgress = conversionProgress + 1;
            Int32 progress = (conversionProgress * 100) / conversionTotal;
            ReportProgress(progress);

            ITopologyRecord topologyRecord = sourceProjectRecord.TopologyTable[topologyIndex];

            String topologyId = topologyRecord.NodeID;

            ITopologyRecord2 topologyRecord2 = projectRecord2.TopologyTable.Add(topologyId);
                
            UserInformation user;
            topologyRecord2.Lock(uInfo, out user);

            Byte[] data = topologyRecord.LoadEngineeringData(topologyId);
            Byte[] newData = converter.ConvertTopologyNodeEngineeringData(data);
            topologyRecord2.SaveEngineeringData(newData);

            try
            {
                String attributes = topologyRecord.LoadCustomAttributes(topologyId);
                if (attributes != null)
                {
                    topologyRecord2.SaveCustomAttributes(attributes);
                }
            }
            catch (Exception)
            { }
            
            topologyRecord2.Unlock();
        }
    }

    /// <summary>
    /// Overload for IProjectRecord2 sources, whose load methods take no ID argument.
    /// </summary>
    private void ConvertTopologies(IProjectRecord2 sourceProjectRecord, IProjectRecord2 projectRecord2, UserInformation uInfo)
    {
        for (Int32 topologyIndex = 0; topologyIndex < sourceProjectRecord.TopologyTable.Count(); topologyIndex++)
        {
            if (result.IsCanceled())
                break;

            conversionProgress = conversionProgress + 1;
            Int32 progress = (conversionProgress * 100) / conversionTotal;
            ReportProgress(progress);

            ITopologyRecord2 topologyRecord = sourceProjectRecord.TopologyTable[topologyIndex];

            String topologyId = topologyRecord.NodeID;

            ITopologyRecord2 topologyRecord2 = projectRecord2.TopologyTable.Add(topologyId);
            
            UserInformation user;
            topologyRecord2.Lock(uInfo, out user);

            Byte[] data = topologyRecord.LoadEngineeringData();
            Byte[] newData = converter.ConvertTopologyNodeEngineeringData(data);
            topologyRecord2.SaveEngineeringData(newData);
            
            try
            {
                String attributes = topologyRecord.LoadCustomAttributes();
                if (attributes != null)
                {
                    topologyRecord2.SaveCustomAttributes(attributes);
                }
            }
            catch (Exception)
            { }
            
            topologyRecord2.Unlock();
        }
    }

    /// <summary>
    /// Unlike the older overload, the instance data is copied record by record: the format ID, each
    /// record's key and descriptor, and its content.
    /// </summary>
    private void ConvertDtms(IProjectRecord2 sourceProjectRecord, IProjectRecord2 projectRecord2, UserInformation uInfo)
    {
        for (Int32 dtmIndex = 0; dtmIndex < sourceProjectRecord.DTMTable.Count(); dtmIndex++)
        {
            if (result.IsCanceled())
                break;

            conversionProgress = conversionProgress + 1;
            Int32 progress = (conversionProgress * 100) / conversionTotal;
            ReportProgress(progress);

            IDTMRecord2 dtmRecord = sourceProjectRecord.DTMTable[dtmIndex];

            String dtmId = dtmRecord.DTMID;

            IDTMRecord2 dtmRecord2 = projectRecord2.DTMTable.Add(dtmId);

            UserInformation user;
            dtmRecord2.Lock(uInfo, out user);

            Byte[] data = dtmRecord.LoadEngineeringData();
            Byte[] newData = converter.ConvertDtmEngineeringData(data);
            dtmRecord2.SaveEngineeringData(newData);

            IDTMInstanceData instance = dtmRecord.InstanceData;
            IDTMInstanceData instance2 = dtmRecord2.InstanceData;
            instance2.Lock(uInfo, out user);

            // Copy FormatId of instance data
            instance2.FormatId = instance.FormatId;

            for (Int32 instanceIndex = 0; instanceIndex < instance.Count(); instanceIndex++)
            {
                IDTMInstanceDataRecord instanceData = instance[instanceIndex];
                IDTMInstanceDataRecord instanceData2 = instance2.AddRecord(instanceData.Key);

                // Copy Descriptor of instance data
                instanceData2.Descriptor = instanceData.Descriptor;

                Byte[] content = instanceData.ReadData();
                // A record with null content is still created with its key and descriptor, but it
                // gets no data.
                if (content != null)
                {
                    instanceData2.WriteData(content);
                }
            }

            instance2.Unlock();

            try
            {
                String attributes = dtmRecord.LoadCustomAttributes();
                if (attributes != null)
                {
                    dtmRecord2.SaveCustomAttributes(attributes);
                }
            }
            catch (Exception)
            { }

            dtmRecord2.Unlock();

        }
    }
}
