/*
 * Loads twenty status-bar images from the project's resources when the object is built and hands
 * each one out through a read-only property. Callers therefore share these stored instances
 * instead of reading the resources themselves. The object owns the images. Dispose releases each
 * one and sets its field to null, and from then on every property returns null, which is why all
 * fields and properties are typed Image?. The finalizer path releases nothing, so the images are
 * freed only by an explicit Dispose call, and drawing code has to stop using the properties before
 * that call.
 */
using System;
using System.Drawing;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Uses the standard dispose pattern: the public Dispose forwards to the virtual Dispose(bool),
    /// so a subclass can override that method to release its own resources and then call the base
    /// version.
    /// </summary>
    public class StatusBarImages : IDisposable
    {
        /// <summary>
        /// Becomes true only at the end of a run of Dispose(true); once it is set, later calls skip
        /// the whole release block.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Each image field is assigned a non-null value only in the constructor and is set back to
        /// null only in Dispose(bool); nothing else writes these fields.
        /// </summary>
        private Image? _statusBarCommunicationInProgress;
        private Image? _statusBarConnectionStateConnected;
        private Image? _statusBarConnectionStateConnecting;
        private Image? _statusBarConnectionStateDisconnected;
        private Image? _statusBarConnectionStateDisconnecting;
        private Image? _statusBarConnectionStateDisturbed;
        private Image? _statusBarConnectionStateStandBy;
        private Image? _statusBarDataSourceAndTargetDataOfflineSetLocked;
        private Image? _statusBarDataSourceAndTargetOfflineDataSet;
        private Image? _statusBarDataSourceAndTargetOnlineDataSet;
        private Image? _statusBarDataSourceAndTargetOnlineDataSetLocked;
        private Image? _statusBarEventsStateActiveErrors;
        private Image? _statusBarEventsStateActiveMessages;
        private Image? _statusBarEventsStateActiveWarnings;
        private Image? _statusBarEventsStateNoEvents;
        private Image? _statusBarProcessDataStateInvalid;
        private Image? _statusBarProcessDataStateValid;
        private Image? _statusBarSummarizedItemStateChanged;
        private Image? _statusBarSummarizedItemStateDifferentFromDevice;
        private Image? _statusBarSummarizedItemStateInvalid;      

        /// <summary>
        /// Fills every field in one pass, in an order that differs from the declarations; each
        /// assignment is independent, so the order has no effect.
        /// </summary>
        public StatusBarImages()
        {
            _statusBarConnectionStateStandBy = Properties.Resources.Statusbar_ConnectionState_StandBy;
            _statusBarConnectionStateConnecting = Properties.Resources.Statusbar_ConnectionState_Connecting;
            _statusBarConnectionStateConnected = Properties.Resources.Statusbar_ConnectionState_Connected;
            _statusBarEventsStateActiveErrors = Properties.Resources.Statusbar_EventsState_ActiveErrors;
            _statusBarEventsStateActiveWarnings = Properties.Resources.Statusbar_EventsState_ActiveWarnings;
            _statusBarEventsStateActiveMessages = Properties.Resources.Statusbar_EventsState_ActiveMessages;
            _statusBarEventsStateNoEvents = Properties.Resources.Statusbar_EventsState_NoEvents;
            _statusBarProcessDataStateInvalid = Properties.Resources.Statusbar_ProcessDataState_Invalid;
            _statusBarProcessDataStateValid = Properties.Resources.Statusbar_ProcessDataState_Valid;
            _statusBarSummarizedItemStateInvalid = Properties.Resources.Statusbar_SummarizedItemState_Invalid;
            // This field is filled from the DataSetState resource for differing instance and
            // device data sets, not from a SummarizedItemState resource like the fields beside it.
            _statusBarSummarizedItemStateDifferentFromDevice = Properties.Resources.Statusbar_DataSetState_DifferingInstanceAndDeviceDataSet;
            _statusBarSummarizedItemStateChanged = Properties.Resources.Statusbar_SummarizedItemState_Changed;
            _statusBarDataSourceAndTargetOnlineDataSetLocked = Properties.Resources.Statusbar_DataSourceAndTarget_OnlineDataSetLocked;
            _statusBarDataSourceAndTargetOnlineDataSet = Properties.Resources.Statusbar_DataSourceAndTarget_OnlineDataSet;
            // The field name's word order differs from the resource name, but the field holds the
            // offline locked data set image read here.
            _statusBarDataSourceAndTargetDataOfflineSetLocked = Properties.Resources.Statusbar_DataSourceAndTarget_OfflineDataSetLocked;
            _statusBarDataSourceAndTargetOfflineDataSet = Properties.Resources.Statusbar_DataSourceAndTarget_OfflineDataSet;
            _statusBarCommunicationInProgress = Properties.Resources.Statusbar_CommunicationInProgress;
            _statusBarConnectionStateDisturbed = Properties.Resources.Statusbar_ConnectionState_Disturbed;
            _statusBarConnectionStateDisconnecting = Properties.Resources.Statusbar_ConnectionState_Disconnecting;
            _statusBarConnectionStateDisconnected = Properties.Resources.Statusbar_ConnectionState_Disconnected;
        }

        /// <summary>
        /// Each getter returns the stored field as it is: the same instance on every call until
        /// Dispose, and null after it. A caller that keeps the returned image holds a reference
        /// that this object will later dispose.
        /// </summary>
        public Image? StatusBarCommunicationInProgress
        {
            get { return _statusBarCommunicationInProgress; }
        }

        /// <summary>
        /// The connection-state getters select nothing by state; the caller picks which of the five
        /// images matches the current connection.
        /// </summary>
        public Image? StatusBarConnectionStateConnected
        {
            get { return _statusBarConnectionStateConnected; }
        }

        public Image? StatusBarConnectionStateConnecting
        {
            get { return _statusBarConnectionStateConnecting; }
        }

        public Image? StatusBarConnectionStateDisconnected
        {
            get { return _statusBarConnectionStateDisconnected; }
        }

        public Image? StatusBarConnectionStateDisconnecting
        {
            get { return _statusBarConnectionStateDisconnecting; }
        }

        public Image? StatusBarConnectionStateDisturbed
        {
            get { return _statusBarConnectionStateDisturbed; }
        }

        public Image? StatusBarConnectionStateStandBy
        {
            get { return _statusBarConnectionStateStandBy; }
        }

        /// <summary>
        /// The four data source and target getters cover online and offline data sets, each either
        /// locked or unlocked.
        /// </summary>
        public Image? StatusBarDataSourceAndTargetDataOfflineSetLocked
        {
            get { return _statusBarDataSourceAndTargetDataOfflineSetLocked; }
        }

        public Image? StatusBarDataSourceAndTargetOfflineDataSet
        {
            get { return _statusBarDataSourceAndTargetOfflineDataSet; }
        }

        public Image? StatusBarDataSourceAndTargetOnlineDataSet
        {
            get { return _statusBarDataSourceAndTargetOnlineDataSet; }
        }

        public Image? StatusBarDataSourceAndTargetOnlineDataSetLocked
        {
            get { return _statusBarDataSourceAndTargetOnlineDataSetLocked; }
        }

        /// <summary>
        /// The events-state images cover errors, warnings, messages and the no-events case;
        /// choosing among them when several kinds are active is left to the caller.
        /// </summary>
        public Image? StatusBarEventsStateActiveErrors
        {
            get { return _statusBarEventsStateActiveErrors; }
        }

        public Image? StatusBarEventsStateActiveMessages
        {
            get { return _statusBarEventsStateActiveMessages; }
        }

        public Image? StatusBarEventsStateActiveWarnings
        {
            get { return _statusBarEventsStateActiveWarnings; }
        }

        public Image? StatusBarEventsStateNoEvents
        {
            get { return _statusBarEventsStateNoEvents; }
        }

        /// <summary>
        /// Valid and invalid process data each have their own image; neither getter inspects any
        /// data.
        /// </summary>
        public Image? StatusBarProcessDataStateInvalid
        {
            get { return _statusBarProcessDataStateInvalid; }
        }

        public Image? StatusBarProcessDataStateValid
        {
            get { return _statusBarProcessDataStateValid; }
        }

        /// <summary>
        /// The summarized item state getters return the changed, differing-from-device and invalid
        /// images set in the constructor.
        /// </summary>
        public Image? StatusBarSummarizedItemStateChanged
        {
            get { return _statusBarSummarizedItemStateChanged; }
        }

        public Image? StatusBarSummarizedItemStateDifferentFromDevice
        {
            get { return _statusBarSummarizedItemStateDifferentFromDevice; }
        }

        public Image? StatusBarSummarizedItemStateInvalid
        {
            get { return _statusBarSummarizedItemStateInvalid; }
        }

        /// <summary>
        /// Runs the release with disposing set to true, then stops the garbage collector from
        /// running the finalizer, whose only work would be the no-op Dispose(false). A second call
        /// is harmless because it finds _disposed set.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each image is disposed once and then nulled. A repeated call or an already-null field
        /// therefore never disposes an image twice. The images are independent, so the order of the
        /// blocks carries no meaning. The release runs only when this is called from Dispose, never
        /// from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Both conditions must hold, so a finalizer call (disposing false) and any call after
            // a completed disposal do nothing. Example: Dispose() twice; the first call nulls all
            // twenty fields and sets _disposed, and the second skips the block.
            if (!_disposed && disposing)
            {
                // Each block disposes and then nulls its field. The nulling makes the getters
                // return null afterwards instead of an image that has already been released.
                if (_statusBarConnectionStateStandBy != null)
                {
                    _statusBarConnectionStateStandBy.Dispose();
                    _statusBarConnectionStateStandBy = null;
                }
                if (_statusBarConnectionStateConnecting != null)
                {
                    _statusBarConnectionStateConnecting.Dispose();
                    _statusBarConnectionStateConnecting = null;
                }
                if (_statusBarConnectionStateConnected != null)
                {
                    _statusBarConnectionStateConnected.Dispose();
                    _statusBarConnectionStateConnected = null;
                }
                if (_statusBarEventsStateActiveErrors != null)
                {
                    _statusBarEventsStateActiveErrors.Dispose();
                    _statusBarEventsStateActiveErrors = null;
                }
                if (_statusBarEventsStateActiveWarnings != null)
                {
                    _statusBarEventsStateActiveWarnings.Dispose();
                    _statusBarEventsStateActiveWarnings = null;
                }
                if (_statusBarEventsStateActiveMessages != null)
                {
                    _statusBarEventsStateActiveMessages.Dispose();
                    _statusBarEventsStateActiveMessages = null;
                }
                if (_statusBarEventsStateNoEvents != null)
                {
                    _statusBarEventsStateNoEvents.Dispose();
                    _statusBarEventsStateNoEvents = null;
                }
                if (_statusBarProcessDataStateInvalid != null)
                {
                    _statusBarProcessDataStateInvalid.Dispose();
                    _statusBarProcessDataStateInvalid = null;
                }
                if (_statusBarProcessDataStateValid != null)
                {
                    _statusBarProcessDataStateValid.Dispose();
                    _statusBarProcessDataStateValid = null;
                }
                if (_statusBarSummarizedItemStateInvalid != null)
                {
                    _statusBarSummarizedItemStateInvalid.Dispose();
                    _statusBarSummarizedItemStateInvalid = null;
                }
                // Null checks also cover fields left null by an earlier Dispose(true) run that
                // stopped partway.
                if (_statusBarSummarizedItemStateDifferentFromDevice != null)
                {
                    _statusBarSummarizedItemStateDifferentFromDevice.Dispose();
                    _statusBarSummarizedItemStateDifferentFromDevice = null;
                }
                if (_statusBarSummarizedItemStateChanged != null)
                {
                    _statusBarSummarizedItemStateChanged.Dispose();
                    _statusBarSummarizedItemStateChanged = null;
                }
                if (_statusBarDataSourceAndTargetOnlineDataSetLocked != null)
                {
                    _statusBarDataSourceAndTargetOnlineDataSetLocked.Dispose();
                    _statusBarDataSourceAndTargetOnlineDataSetLocked = null;
                }
                if (_statusBarDataSourceAndTargetOnlineDataSet != null)
                {
                    _statusBarDataSourceAndTargetOnlineDataSet.Dispose();
                    _statusBarDataSourceAndTargetOnlineDataSet = null;
                }
                if (_statusBarDataSourceAndTargetDataOfflineSetLocked != null)
                {
                    _statusBarDataSourceAndTargetDataOfflineSetLocked.Dispose();
                    _statusBarDataSourceAndTargetDataOfflineSetLocked = null;
                }
                if (_statusBarDataSourceAndTargetOfflineDataSet != null)
                {
                    _statusBarDataSourceAndTargetOfflineDataSet.Dispose();
                    _statusBarDataSourceAndTargetOfflineDataSet = null;
                }
                // Blocks after this one follow the same two steps; adding a new image field needs
                // a matching block here, or that image is never released.
                if (_statusBarCommunicationInProgress != null)
                {
                    _statusBarCommunicationInProgress.Dispose();
                    _statusBarCommunicationInProgress = null;
                }
                if (_statusBarConnectionStateDisturbed != null)
                {
                    _statusBarConnectionStateDisturbed.Dispose();
                    _statusBarConnectionStateDisturbed = null;
                }
                if (_statusBarConnectionStateDisconnecting != null)
                {
                    _statusBarConnectionStateDisconnecting.Dispose();
                    _statusBarConnectionStateDisconnecting = null;
                }
                if (_statusBarConnectionStateDisconnected != null)
                {
                    _statusBarConnectionStateDisconnected.Dispose();
                    _statusBarConnectionStateDisconnected = null;
                }

                // Set only after every block has run. If an image's Dispose throws partway
                // through, the flag stays false, and a later call continues with the fields that
                // are still non-null.
                _disposed = true;
            }
        }
        
        /// <summary>
        /// Releases no images, because controls may still be drawing them.
        /// </summary>
        ~StatusBarImages()
        {
            // With disposing set to false, the guard at the top of Dispose(bool) skips everything,
            // though an override in a subclass still receives the call.
            Dispose(false);
        }
    }
}
