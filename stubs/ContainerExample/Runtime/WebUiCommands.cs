// Stand-in frame job: a DTM WebUI's FITS JSON request sent through 048's JSON
// bridge to a DTM's typed messaging (a stand-in DTM that keeps parameters in memory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Fdt;
using Fdt.Dtm;
using Fdt.Fits;
using Fdt.Frame.Storage;
using Newtonsoft.Json;
using OEMFDTContainer.Runtime.Utilities.Fdt3.Ui;

namespace ContainerExample.Commands
{
    /// <summary>
    /// Reads a JSON request file, sends it through the JSON bridge to an in-memory DTM and prints
    /// the events and the indented response, returning 1 when the response holds an error. The send
    /// is asynchronous: the completion callback sets a ManualResetEvent, and EndSendMessagesJson is
    /// called only after the wait. The DTM runs each batch on a task: a write stores the value,
    /// marks it Added or Changed and raises a parameter-changed event, and a read of an unknown
    /// name throws. A batch that finishes raises one commit event listing its writes.
    /// </summary>
    public static class WebUiCommands
    {
        /// <summary>
        /// WebUiJson request.json: reads an FdtFitsRequest, sends it through DtmUiMessagingJson to
        /// the stand-in DTM and prints the JSON events and the FdtFitsResponse.
        /// </summary>
        public static int WebUiJson(string[] args)
        {
            var request = JsonConvert.DeserializeObject<FdtFitsRequest>(File.ReadAllText(args[0]));
            var messaging = new DtmUiMessagingJson(new StandInDtmMessaging());
            messaging.DtmSpecificEventOccuredJson += e => Console.WriteLine("event: " + JsonConvert.SerializeObject(e));
            messaging.TransactionCommittedJson += e => Console.WriteLine("committed: " + JsonConvert.SerializeObject(e));
            using (var done = new ManualResetEvent(false))
            {
                var asyncResult = messaging.BeginSendMessagesJson(request, r => done.Set(), null);
                done.WaitOne();
                var response = messaging.EndSendMessagesJson(asyncResult);
                Console.WriteLine(JsonConvert.SerializeObject(response, Formatting.Indented));
                return response.error == null ? 0 : 1;
            }
        }
    }

    /// <summary>
    /// Stand-in for a DTM's user interface messaging: reads and writes parameters it keeps in
    /// memory, on a worker thread; reading an unknown parameter fails the request.
    /// </summary>
    internal sealed class StandInDtmMessaging : IDtmUiMessaging
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        public DtmMessageTypes UiMessageTypes => new DtmMessageTypes
        {
            RequestMessageTypes = Names(typeof(ReadParameterRequest), typeof(WriteParameterRequest)),
            ResponseMessageTypes = Names(typeof(ReadParameterResponse), typeof(WriteParameterResponse)),
            EventMessageTypes = Names(typeof(ParameterChangedEvent)),
        };

        public event TransactionStartedEventHandler TransactionStarted;

        public event TransactionCommittedEventHandler TransactionCommitted;

        public event TransactionClosedEventHandler TransactionClosed;

        public event DtmUiEventOccuredEventHandler DtmSpecificEventOccured;

        public IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requests, ProgressCallback<FdtList<DtmResponseMessage>> progress,
            AsyncCallback callback, object asyncState)
        {
            var task = Task.Factory.StartNew(state => Execute(requests), asyncState);
            task.ContinueWith(t => callback?.Invoke(t));
            return task;
        }

        public void CancelSendMessages(IAsyncResult asyncResult)
        {
        }

        public FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult)
        {
            return ((Task<FdtList<DtmResponseMessage>>)asyncResult).GetAwaiter().GetResult();
        }

        private FdtList<DtmResponseMessage> Execute(IEnumerable<DtmRequestMessage> requests)
        {
            var responses = new FdtList<DtmResponseMessage>();
            var changed = new FdtList<DataSubsetInfo>();
            foreach (var request in requests ?? Enumerable.Empty<DtmRequestMessage>())
            {
                if (request is WriteParameterRequest write)
                {
                    var action = parameters.ContainsKey(write.Name) ? DataSubsetModificationAction.Changed : DataSubsetModificationAction.Added;
                    parameters[write.Name] = write.Value;
                    changed.Add(new DataSubsetInfo { Dictionary = DataSubsetDictionary.InstanceData, Key = write.Name, ModificationAction = action });
                    DtmSpecificEventOccured?.Invoke(new FdtList<DtmEventMessage>(new ParameterChangedEvent { Name = write.Name }));
                    responses.Add(new WriteParameterResponse { Name = write.Name });
                }
                else
                {
                    var read = (ReadParameterRequest)request;
                    if (!parameters.TryGetValue(read.Name, out var value))
                    {
                        throw new FdtOperationFailedException("Unknown parameter: " + read.Name);
                    }
                    responses.Add(new ReadParameterResponse { Name = read.Name, Value = value });
                }
            }
            if (changed.Count > 0)
            {
                TransactionCommitted?.Invoke(changed);
            }
            return responses;
        }

        private static FdtList<MessageType> Names(params Type[] types)
        {
            return new FdtList<MessageType>(types.Select(t => new MessageType { MsgType = t.AssemblyQualifiedName }));
        }
    }

    [DataContract]
    public class ReadParameterRequest : DtmRequestMessage
    {
        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class WriteParameterRequest : DtmRequestMessage
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [DataContract]
    public class ReadParameterResponse : DtmResponseMessage
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [DataContract]
    public class WriteParameterResponse : DtmResponseMessage
    {
        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class ParameterChangedEvent : DtmEventMessage
    {
        [DataMember]
        public string Name { get; set; }
    }
}
