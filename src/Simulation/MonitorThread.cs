#region Usings

using System;
using System.Threading;

#endregion

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Simulation
{
    #region Nested Types

    /// <summary>
    /// Provides event data for monitored events.
    /// </summary>
    public class MonitorNotifyEventArgs : EventArgs
    {
        private int index;
        private WaitHandle handle;

        /// <summary>
        /// Initializes a new instance of the MonitorNotifyEventArgs class.
        /// </summary>
        public MonitorNotifyEventArgs(int index, WaitHandle handle)
        {
            // The index is not checked against any array; OnNotify supplies an index that already
            // matches the client handles.
            if (handle == null)
            {
                throw new ArgumentNullException("handle");
            }
            this.index = index;
            this.handle = handle;
        }

        /// <summary>
        /// Gets the array index of the signaled WaitHandle.
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
        }

        /// <summary>
        /// Gets the signaled WaitHandle.
        /// </summary>
        public WaitHandle Handle
        {
            get
            {
                return handle;
            }
        }
    }

    #endregion

    /// <summary>
    /// Monitors one or more WaitHandle objects in it's own thread and notifies when a handle is signaled.
    /// </summary>
    /// <remarks>
    /// Note that a maximum of 63 handles can be monitored, however regardless of the number of signaled handles only one will be
    /// returned each time the event is fired: this means that on a busy system it may take a while for all signaled handles
    /// to be processed. On a busy system it may be more efficient to have one thread per WaitHandle if it is not important to know
    /// which of multiple handles were signaled.
    /// 
    /// There is a potential issue here that the order in which the handles are processed is the same every time so the order will always
    /// be the same: however in the current and planned implementation where each MonioringThread objects handles a single device it's
    /// anticipated that the issue will only have a very limited impact.
    /// </remarks>
    public sealed class MonitorThread : IDisposable
    {
        #region Fields

        // Monitoring thread.
        private Thread monitorThread;
        // Name of the thread
        private string threadName;
        // tell the wait group to end.
        private ManualResetEvent stopEvent;
        // handles being monitored.
        private WaitHandle[] clientHandles;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MonitorThread class and specifies the handle to be monitored.
        /// </summary>
        public MonitorThread(WaitHandle handle)
        {
            if (handle == null)
            {
                throw new ArgumentNullException("handle");
            }
            // Wrapped in an array so the single-handle case uses the same loop as the multi-handle
            // constructor.
            clientHandles = new WaitHandle[] {handle};
        }

        /// <summary>
        /// Initializes a new instance of the MonitorThread class and specifies the handles to be monitored.
        /// </summary>
        public MonitorThread(WaitHandle[] handles)
        {
            if (handles == null)
            {
                throw new ArgumentNullException("handles");
            }
            // An empty array is reported as ArgumentNullException rather than ArgumentException,
            // so callers that catch the base type still see it.
            if (handles.Length == 0)
            {
                throw new ArgumentNullException("handles");
            }
            // WaitAny takes at most 64 handles and the stop event needs one of them.
            if (handles.Length > 63)
            {
                throw new ArgumentException("At most 63 handles can be monitored.", "handles");
            }
            foreach (WaitHandle handle in handles)
            {
                if (handle == null)
                {
                    throw new ArgumentNullException("handles");
                }
            }

            // The caller's array is kept, not copied; replacing an element after Start changes
            // what OnNotify reports but not what the thread waits on.
            clientHandles = handles;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the monioring thread has started.
        /// </summary>
        public event EventHandler Started;

        /// <summary>
        /// Raised when the monitoring thread has stopped.
        /// </summary>
        public event EventHandler Stopped;

        /// <summary>
        /// Raised when a signaled WaitHandle event is detected.
        /// </summary>
        public event EventHandler<MonitorNotifyEventArgs> Notify;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the thread.
        /// </summary>
        public string ThreadName
        {
            get
            {
                return threadName;
            }
            set
            {
                threadName = value;
                if (monitorThread != null)
                {
                    // Thread.Name can only be set once, so setting this property again while a
                    // thread exists throws InvalidOperationException.
                    monitorThread.Name = threadName;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the monitoring loop, in a new thread.
        /// </summary>
        public void Start()
        {
            // A thread from an earlier Start is stopped and its stop event closed first; the new
            // event must exist before the thread reads it in MonitorProc.
            Stop();
            if (stopEvent != null)
            {
                stopEvent.Close();
            }
            stopEvent = new ManualResetEvent(false);
            monitorThread = new Thread(new ThreadStart(MonitorProc));
            monitorThread.Name = this.ThreadName;
            // A background thread does not keep the process alive if Stop is never called.
            monitorThread.IsBackground = true;
            monitorThread.Start();
        }

        /// <summary>
        /// Stops the monitoring loop.
        /// </summary>
        public void Stop()
        {
            if (monitorThread == null || stopEvent == null)
            {
                return;
            }

            // When the thread has already exited, the reference is kept and the stop event stays
            // set, so a later Start replaces both.
            if (monitorThread.IsAlive)
            {
                stopEvent.Set();
                // Waits at most 5 seconds; a Notify handler that blocks longer leaves the thread
                // running after Stop returns.
                monitorThread.Join(5000);
                monitorThread = null;
            }
        }

        /// <summary>
        /// Proc used by the monitor thread.
        /// </summary>
        private void MonitorProc()
        {
            // WaitAny accepts at most 64 handles, so with the stop event added only 63 client
            // handles fit; the constructor refuses more.
            WaitHandle[] realHandles = new WaitHandle[clientHandles.Length + 1];

            // First entry is terminate event, always checked first during wait.
            realHandles[0] = stopEvent;
            for (int i = 0; i < clientHandles.Length; ++i)
            {
                realHandles[i + 1] = clientHandles[i];
            }

            // pump messages to "flush queue"; a client handle that this wait resets is reported
            // after Started.
            int flushed = WaitHandle.WaitAny(realHandles, 0, false);

            // Started is raised on the monitor thread, not the thread that called Start.
            OnStarted();
            if (flushed > 0 && flushed <= clientHandles.Length)
            {
                OnNotify(flushed - 1);
            }

            bool shutdown = false;

            do
            {
                try
                {
                    // WaitAny returns the lowest signaled index, so the stop event in slot 0 wins
                    // over any client handle, and lower client indices always come first.
                    int pos = WaitHandle.WaitAny(realHandles, -1, false);

                    if (pos == 0)
                    {
                        // need to close.
                        shutdown = true;
                    }
                    else
                    {
                        // Returning the index of the signaled handle instead of the handle itself because WaitHandle can't be serialized.
                        OnNotify(pos - 1);
                    }
                }
                catch (ObjectDisposedException)
                {
                    // Closing a watched handle ends the loop instead of crashing the thread.
                    shutdown = true;
                }
            } while (!shutdown);

            OnStopped();
        }

        /// <summary>
        /// Raises the Started event.
        /// </summary>
        private void OnStarted()
        {
            // The delegate is read twice, so a handler removed on another thread between the check
            // and the call causes a NullReferenceException.
            if (Started != null)
            {
                Started(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the Stopped event.
        /// </summary>
        private void OnStopped()
        {
            if (Stopped != null)
            {
                Stopped(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the Notify event.
        /// </summary>
        /// <param name="handleIndex">Index of the signaled WaitHandle.</param>
        private void OnNotify(int handleIndex)
        {
            if (Notify != null)
            {
                Notify(this, new MonitorNotifyEventArgs(handleIndex, clientHandles[handleIndex]));
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes of this object.
        /// </summary>
        public void Dispose()
        {
            // Stop waits up to 5 seconds before the event is closed. If the thread is still
            // running, it then sees ObjectDisposedException and shuts down.
            Stop();
            if (stopEvent != null)
            {
                stopEvent.Close();
                stopEvent = null;
            }
        }

        #endregion
    }
}
