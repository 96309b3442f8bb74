/*
 * Tracks at most one running instance each of three external client applications, found by process
 * name, and lets the rest of the program ask which are running, shut them down and be told when
 * one exits. Construction runs Init, which looks up each name once; ReInit later looks up only
 * those whose tracked Process is null. Each Process found gets EnableRaisingEvents and an Exited
 * handler. That handler clears the flag and reference, drops the app's display text from the
 * running list and raises the matching public event. Three locks guard the shared state:
 * _processLock for references and flags, _listLock for the list, _eventLock for the handler
 * delegates.
 */
using CustomBundleUI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;

namespace CustomBundleUI.Core
{
    /// <summary>
    /// This is a MEF shared singleton. It tracks the first running instance of each of the three
    /// client apps, and raises an event when one exits.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ApplicationsManager : IDisposable
    {
        #region defines - private
        /// <summary>
        /// These are passed to Process.GetProcessesByName, which matches the process name without
        /// its file extension, so a change here must match the name the running process reports.
        /// </summary>
        private const string OPSCENTER_PROCESS_NAME = "OpsCenter";
        private const string TOOLBOX_PROCESS_NAME = "VxToolbox";
        private const string XPORT_PLAYER_PROCESS_NAME = "VideoXpert VxPlayer";
        #endregion

        #region data members - private
        /// <summary>
        /// Set true at the end of the first Init pass and never reset, so a later Init call does
        /// nothing.
        /// </summary>
        private bool _isInitialized;        
        /// <summary>
        /// Holds display texts from Resources, one per tracked application; entries are added in
        /// the Init* methods and removed in the Exited callbacks, always under _listLock.
        /// </summary>
        private List<string> _runningApps;
        /// <summary>
        /// Guards the three Process references and the Is*Running setters; every Init*, Shutdown*,
        /// ReInit, Exited callback and Dispose takes it.
        /// </summary>
        private readonly object _processLock = new object();
        private readonly object _eventLock = new object();
        private readonly object _listLock = new object();

        /// <summary>
        /// Combined subscriber delegates behind the three public events; null while nobody is
        /// subscribed, which the callbacks check before invoking.
        /// </summary>
        private EventHandler _opsCenterEventHandler;
        private EventHandler _toolboxEventHandler;
        private EventHandler _exportPlayerEventHandler;
        #endregion

        #region constructor(s)
        /// <summary>
        /// MEF supplies the ILogger; Logger is set before Init because detection logs what it finds
        /// and any exception.
        /// </summary>
        [ImportingConstructor]
        public ApplicationsManager(ILogger logger)
        {
            Logger = logger;
            _runningApps = new List<string>();
            _isInitialized = false;
            // Detection runs at construction time, so the flags reflect the processes present when
            // MEF first builds the part.
            Init();
        }
        #endregion

        #region events
        public event EventHandler OpsCenterExitedEvent
        {
            add
            {
                // Handler changes use _eventLock so they cannot race with the exit callbacks
                // invoking the delegates.
                lock (_eventLock) {
                    _opsCenterEventHandler += value;
                }
            }
            remove {
                lock (_eventLock) {
                    _opsCenterEventHandler -= value;
                }
            }
        }

        /// <summary>
        /// Same pattern as OpsCenterExitedEvent: raised once per tracked Export Player process, on
        /// the thread running ExportPlayerProcess_Exited, after IsExportPlayerRunning is already
        /// false.
        /// </summary>
        public event EventHandler ExportPlayerExitedEvent {
            add {
                lock (_eventLock) {
                    _exportPlayerEventHandler += value;
                }
            }
            remove {
                lock (_eventLock) {
                    _exportPlayerEventHandler -= value;
                }
            }
        }

        /// <summary>
        /// Raised from ToolboxProcess_Exited after IsToolboxRunning and ToolboxProcess have been
        /// cleared.
        /// </summary>
        public event EventHandler ToolboxExitedEvent {
            add {
                lock (_eventLock) {
                    _toolboxEventHandler += value;
                }
            }
            remove {
                lock (_eventLock) {
                    _toolboxEventHandler -= value;
                }
            }
        }
        #endregion

        #region properties - public
        /// <summary>
        /// These flags are set from Exited callbacks on other threads and are read without any
        /// lock.
        /// </summary>
        public bool AreAnyApplicationsRunning { get { return (IsOpsCenterRunning || IsExportPlayerRunning || IsToolboxRunning); } }
        /// <summary>
        /// Each flag is set true only by its Init* method, next to its Process reference, and false
        /// only by its Exited callback, together with nulling that reference.
        /// </summary>
        public bool IsOpsCenterRunning { get; private set; }
        public bool IsToolboxRunning { get; private set; }
        public bool IsExportPlayerRunning { get; private set; }
        /// <summary>
        /// Example: with all three apps found at construction, the array holds the OpsCenter,
        /// Toolbox and Export Player texts in that order, matching Init's detection order; an app
        /// picked up later by ReInit is appended at the end.
        /// </summary>
        public string[] RunningApplications {
            get {
                lock (_listLock) {
                    // A copy is returned so callers can enumerate it while exit callbacks remove
                    // entries.
                    return _runningApps.ToArray();
                }
            }
        }
        #endregion

        #region properties - private
        /// <summary>
        /// Null until detected and again after its Exited callback; ReInit treats null as the sign
        /// that detection should be retried.
        /// </summary>
        private Process OpsCenterProcess { get; set; }
        private Process ToolboxProcess { get; set; }
        private Process ExportPlayerProcess { get; set; }
        private ILogger Logger { get; set; }
        #endregion

        #region methods - public
        /// <summary>
        /// This only requests shutdown. The Is*Running flags clear later, when the Exited events
        /// fire.
        /// </summary>
        public void ShutdownAllApplications() {
            // Each call takes _processLock on its own and exceptions are not caught here, so one
            // that throws stops the calls after it.
            ShutdownOpsCenter();
            ShutdownExportPlayer();
            ShutdownToolbox();
        }

        public void ShutdownOpsCenter() {            
            lock (_processLock) {
                // Does nothing when the app was never found or has already exited and been
                // cleared.
                if (IsOpsCenterRunning && OpsCenterProcess != null) {
                    Logger.LogStandard("Received request to shutdown the OpsCenter application");
                    // CloseMainWindow returns false when there is no main window or the message
                    // could not be posted. In that case the process is killed outright.
                    if (!OpsCenterProcess.CloseMainWindow()) {
                        Logger.LogStandard("Unable to gracefully shutdown the OpsCenter process, forcefully exiting the process");
                        // Kill ends the process at once; its Exited callback then clears the state
                        // as for a normal exit.
                        OpsCenterProcess.Kill();
                    }
                }
            }
        }

        public void ShutdownExportPlayer() {
            // Like the other two shutdown methods, this runs under _processLock, so it cannot
            // interleave with the exit callback that nulls ExportPlayerProcess.
            lock (_processLock) {
                if (IsExportPlayerRunning && ExportPlayerProcess != null) {
                    Logger.LogStandard("Received request to shutdown the Export Player application");
                    if (!ExportPlayerProcess.CloseMainWindow()) {
                        Logger.LogStandard("Unabled to gracefully shutdown the Export Player process, forcefully exiting the process");
                        ExportPlayerProcess.Kill();
                    }
                }
            }
        }

        public void ShutdownToolbox() {
            lock (_processLock) {
                if (IsToolboxRunning && ToolboxProcess != null) {
                    Logger.LogStandard("Received request to shutdown the Toolbox application");
                    if (!ToolboxProcess.CloseMainWindow()) {
                        Logger.LogStandard("Unable to gracefully shutdown the Toolbox process, forcefully exiting the process");
                        ToolboxProcess.Kill();
                    }
                }
            }
        }

        public void Init()
        {
            lock (_processLock)
            {
                // Init runs only once. Later detection goes through ReInit.
                if (!_isInitialized)
                {
                    Process[] processes = Process.GetProcesses();

                    // Each Init* call takes _processLock again; Monitor locks are reentrant for
                    // the owning thread, so this nesting does not block. The call order here sets
                    // the order of entries in RunningApplications.
                    InitOpsCenterProcess();
                    InitToolboxProcess();
                    InitExportPlayerProcess();

                    _isInitialized = true;
                }
            }
        }

        /// <summary>
        /// This re-detects only apps whose process reference is null, either never found or already
        /// exited. That avoids double subscription to Exited.
        /// </summary>
        public void ReInit()
        {
            // Holding the lock across the checks means two concurrent ReInit calls cannot both see
            // null and track the same app twice.
            lock (_processLock)
            {
                // Example: after OpsCenter exits, its callback sets OpsCenterProcess to null; a
                // later ReInit finds a new OpsCenter instance, subscribes to it and adds its text
                // to the list again.
                if (OpsCenterProcess == null)
                {
                    InitOpsCenterProcess();
                }

                if (ToolboxProcess == null)
                {
                    InitToolboxProcess();
                }

                if (ExportPlayerProcess == null)
                {
                    InitExportPlayerProcess();
                }
            }
        }
        #endregion

        #region methods - private
        /// <summary>
        /// Exited is raised on a thread-pool thread. State is cleared under _processLock before
        /// subscribers are told.
        /// </summary>
        private void OpsCenterProcess_Exited(object sender, EventArgs e)
        {            
            // Subscribers run while this thread holds _processLock and _eventLock. Handlers that
            // call back into this class on the same thread re-enter those locks, while other
            // threads calling any method that takes _processLock wait until the handlers return.
            lock (_processLock) {
                Logger.LogStandard("Detected OpsCenter process exit (shutdown)");
                // Cleared before the event is raised, so subscribers already see the exit in
                // IsOpsCenterRunning and AreAnyApplicationsRunning.
                IsOpsCenterRunning = false;                                                    
                OpsCenterProcess = null;
                
                // Lock order is _processLock, then _listLock and _eventLock. New code should keep
                // that order to avoid deadlock.
                lock (_listLock) {
                    // List.Remove removes only the first matching entry and returns false when
                    // there is none, so a missing entry causes no error.
                    _runningApps.Remove(Resources.strOpsCenterApplicationText);
                }

                lock (_eventLock) {
                    try {
                        // A throwing subscriber is logged and swallowed so the callback thread
                        // does not fault.
                        if (_opsCenterEventHandler != null) {
                            _opsCenterEventHandler(this, EventArgs.Empty);
                        }
                    } catch (Exception e2) {
                        Logger.LogError($"Caught exception invoking OpsCenter exited handler, message: {e2.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Same steps and lock order as OpsCenterProcess_Exited, applied to the Export Player
        /// process and its list text.
        /// </summary>
        private void ExportPlayerProcess_Exited(object sender, EventArgs e) {
            lock (_processLock) {
                Logger.LogStandard("Detected Export Player process exit (shutdown)");
                IsExportPlayerRunning = false;
                ExportPlayerProcess = null;
            
                lock (_listLock) {
                    _runningApps.Remove(Resources.strExportPlayerApplicationText);
                }

                lock (_eventLock) {
                    try {
                        if (_exportPlayerEventHandler != null) {
                            _exportPlayerEventHandler(this, EventArgs.Empty);
                        }
                    } catch (Exception e2) {
                        Logger.LogError($"Caught exception invoking Export Player exited handler, message: {e2.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Same steps and lock order as OpsCenterProcess_Exited, applied to the Toolbox process and
        /// its list text.
        /// </summary>
        private void ToolboxProcess_Exited(object sender, EventArgs e) {
            lock (_processLock){

                Logger.LogStandard("Detected Toolbox process exit (shutdown)");

                IsToolboxRunning = false;                                                    
                ToolboxProcess = null; 
            
                lock (_listLock) {
                    _runningApps.Remove(Resources.strToolboxApplicationText);
                }

                lock (_eventLock) {
                    try {
                        if (_toolboxEventHandler != null) {
                            _toolboxEventHandler(this, EventArgs.Empty);
                        }
                    }
                    catch (Exception e2) {
                        Logger.LogError($"Caught exception invoking Toolbox exited handler, message: {e2.Message}");
                    }
                }
            }
        }

        private void InitOpsCenterProcess()
        {
            lock (_processLock)
            {
                try
                {
                    // Only the first matching process is tracked. Other instances with the same
                    // name are ignored.
                    Process[] processes = Process.GetProcessesByName(OPSCENTER_PROCESS_NAME);

                    // Count() on the array equals its Length; with zero matches no state changes,
                    // so the app stays reported as not running.
                    if (processes.Count() >= 1)
                    {
                        Logger.LogStandard("Detected running OpsCenter application, configuring process to be managed.");

                        OpsCenterProcess = processes[0];
                        // Without EnableRaisingEvents, the Exited handler is never called.
                        OpsCenterProcess.EnableRaisingEvents = true;
                        // This handler is detached only in Dispose; the Exited callback nulls the
                        // reference without detaching it.
                        OpsCenterProcess.Exited += OpsCenterProcess_Exited;
                        IsOpsCenterRunning = true;

                        lock (_listLock) {
                            _runningApps.Add(Resources.strOpsCenterApplicationText);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception in these steps is logged here rather than thrown to Init or
                    // ReInit.
                    Logger.LogError($"Caught exception while configuring OpsCenter process, message: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Same detection steps as InitOpsCenterProcess, using the Export Player process name; only
        /// the first match is tracked.
        /// </summary>
        private void InitExportPlayerProcess() {
            lock (_processLock) {
                try {
                    Process[] processes = Process.GetProcessesByName(XPORT_PLAYER_PROCESS_NAME);

                    if (processes.Count() >= 1) {
                        Logger.LogStandard("Detected running Export Player application, configuring process to be managed.");

                        ExportPlayerProcess = processes[0];
                        ExportPlayerProcess.EnableRaisingEvents = true;
                        ExportPlayerProcess.Exited += ExportPlayerProcess_Exited;
                        IsExportPlayerRunning = true;

                        lock (_listLock) {
                            _runningApps.Add(Resources.strExportPlayerApplicationText);
                        }
                    }
                }
                catch (Exception e) {
                    Logger.LogError($"Caught exception while configuring Export Player process, message: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Same detection steps as InitOpsCenterProcess, using the Toolbox process name; only the
        /// first match is tracked.
        /// </summary>
        private void InitToolboxProcess()
        {
            lock (_processLock)
            {
                try
                {
                    Process[] processes = Process.GetProcessesByName(TOOLBOX_PROCESS_NAME);

                    if (processes.Count() >= 1)
                    {
                        Logger.LogStandard("Detected running Toolbox application, configuring process to be managed");

                        ToolboxProcess = processes[0];
                        ToolboxProcess.EnableRaisingEvents = true;
                        ToolboxProcess.Exited += ToolboxProcess_Exited;
                        IsToolboxRunning = true;

                        lock (_listLock) {
                            _runningApps.Add(Resources.strToolboxApplicationText);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError($"Caught exception while configuring Toolbox process, message: {e.Message}");
                }
            }
        }
        #endregion

        #region disposable
        /// <summary>
        /// This only unsubscribes from Exited. The Process objects are neither disposed nor
        /// cleared.
        /// </summary>
        public void Dispose()
        {
            // Taking _processLock means Dispose waits for any running Exited callback or Init*
            // method to finish before unsubscribing.
            lock (_processLock)
            {
                // After Dispose the flags and the running list keep their last values, because no
                // callback will clear them.
                if (OpsCenterProcess != null)
                {
                    OpsCenterProcess.Exited -= OpsCenterProcess_Exited;
                }

                if (ExportPlayerProcess != null) {
                    ExportPlayerProcess.Exited -= ExportPlayerProcess_Exited;
                }

                if (ToolboxProcess != null)
                {
                    ToolboxProcess.Exited -= ToolboxProcess_Exited;
                }
            }
        }
        #endregion
    }
}
