#region Usings

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

using log4net;

#endregion

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Simulation
{
    /// <summary>
    /// Simulates functionality of a scanning electron microscope. The SimulationController uses a combination of scanners and
    /// sensors to generate pixel and spectrum data.
    /// The controller holds one IScanSimulator: this represents the SEM beam location, when the beam moves (from pixel
    /// to pixel) it notifies all it's subscribed 'sensors', which listen for beam moved notifications and generate
    /// pixel and spectrum data.
    /// 
    /// In this way many different scanning methods can be used and many different detectors can 'listen' to those scans.
    /// 
    /// No pixel or spectrum data will be generated unless a scanner has been set and started.
    /// Note also that sensors added while waiting for a scan will only be started once the next scan begins.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SimulationController : IDisposable
    {
        /// <summary>
        /// One logger per type, named from the declaring class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // Maximum size of a simulaation slice, in seconds. Decreasing this number will cause
        // pixel and spectrum data to arrive more frequently.
        private const double MaxSliceTime = 0.001;

        /// <summary>
        /// Guards scan, pendingScan, the sensor list and both queues. It is also the Monitor used
        /// to wake the simulator thread and SetScanner.
        /// </summary>
        private object lockObject = new object();
        private IScanSimulator scan;
        private IScanSimulator pendingScan;
        private List<ISensorSimulator> activeSensors;
        private Queue<ISensorSimulator> waitingToStart;
        private Queue<ISensorSimulator> waitingToFinish;
        /// <summary>
        /// Written by Dispose and read by the simulator thread without a lock or volatile, so the
        /// thread may only see the change on a later read.
        /// </summary>
        private bool abortSimulatorThread;
        private Thread simThread;

        /// <summary>
        /// Initializes a new instance of the SimulationController class
        /// </summary>
        public SimulationController()
        {
            activeSensors = new List<ISensorSimulator>();
            waitingToStart = new Queue<ISensorSimulator>();
            waitingToFinish = new Queue<ISensorSimulator>();


            // The thread starts in the constructor and idles, waking every 100 ms, until a scanner
            // or sensor appears.
            simThread = new Thread(new ThreadStart(SimulatorThreadProc));
            simThread.Name = "Simulator Thread";
            simThread.IsBackground = true;
            simThread.Start();
        }

        /// <summary>
        /// Stops the simulator thread.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stops the simulator thread.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Stop the simulator thread.
            abortSimulatorThread = true;

            if (disposing)
            {
                if (simThread != null)
                {
                    // Waits only 200 ms; as a background thread it cannot keep the process alive
                    // if it is still running after that.
                    simThread.Join(200);
                }
                simThread = null;
            }
        }

        /// <summary>
        /// Stops the simulator thread.
        /// </summary>
        public void Abort()
        {
            Log.Debug("Abort()");
            Dispose();
        }

        /// <summary>
        /// Sets the scanner that is exposed to all currently listening sensors.
        /// </summary>
        /// <param name="scan">The scanner to expose, or null to stop receiving events.</param>
        /// <remarks>When null is passed, all active sensors are queued to receive OnScanComplete(),
        /// and this method blocks until they have done so.</remarks>
        public void SetScanner(IScanSimulator scan)
        {
            Log.DebugFormat("SetScanner({0})", scan);
            lock (lockObject)
            {
                // Setting the same scanner again is a no-op, including null when already stopped.
                // It does not wait for any finish queue.
                if (this.scan == scan)
                {
                    return;
                }

                if (scan == null)
                {
                    // Clearing scan makes the simulator thread run its end-of-scan branch, which
                    // drains waitingToFinish.
                    this.scan = scan;

                    // end the scan for all sensors
                    foreach (ISensorSimulator sensor in activeSensors)
                    {
                        waitingToFinish.Enqueue(sensor);
                    }
                }
                else
                {
                    if (pendingScan == scan)
                    {
                        return;
                    }

                    // Only staged here; the simulator thread adopts it when simTicksSoFar is 0, so
                    // a new scanner set during a running scan waits for the current one to stop.
                    pendingScan = scan;

                    // Nothing else to do here: the simulator thread will pick up
                    // pendingScan when it starts its next scan.
                }

                Monitor.Pulse(lockObject);

                // Blocks the caller until the simulator thread has called OnScanComplete on every
                // queued sensor. Monitor.Wait releases the lock meanwhile, and the 100 ms wake-ups
                // guard against a missed pulse. If the simulator thread has stopped, this never
                // returns.
                while (waitingToFinish.Count > 0)
                {
                    Monitor.Wait(lockObject, 100);
                }
            }
        }

        /// <summary>
        /// Registers a sensor to receive events.
        /// </summary>
        /// <param name="sensor">Sensor simulator to receive events</param>
        /// <param name="waitForScan">true if the sensor's OnScanStart() method should only
        /// be called when a scan is in progress or the next one begins; or false to have the sensor's
        /// OnScanStart() method called immediately.</param>
        public void AddSensor(ISensorSimulator sensor, bool waitForScan)
        {
            Log.DebugFormat("AddSensor({0}, {1})", sensor, waitForScan);
            lock (lockObject)
            {
                if (waitForScan)
                {
                    if (scan == null)
                    {
                        waitingToStart.Enqueue(sensor);
                    }
                    else
                    {
                        // A scan is already running, so the sensor joins it directly; its
                        // OnBeamMoved comes with the next pixel.
                        sensor.OnScanStart();
                        activeSensors.Add(sensor);
                    }
                }
                else
                {
                    sensor.OnScanStart();
                    // -1, -1 tells the sensor the beam has no position yet, since no scan may be
                    // running.
                    sensor.OnBeamMoved(-1, -1);
                    activeSensors.Add(sensor);

                    // Wakes the simulator thread, which waits while there is no pending scan and
                    // no active sensor.
                    Monitor.Pulse(lockObject);
                }
            }
        }

        /// <summary>
        /// Returns true if the specified sensor is attached to the controller.
        /// </summary>
        public bool ContainsSensor(ISensorSimulator sensor)
        {
            lock (lockObject)
            {
                return activeSensors.Contains(sensor);
            }
        }

        /// <summary>
        /// Unregisters a sensor from receiving events.
        /// </summary>
        /// <param name="sensor">Sensor simulator to remove</param>
        public void RemoveSensor(ISensorSimulator sensor)
        {
            Log.DebugFormat("RemoveSensor({0})", sensor);
            lock (lockObject)
            {
                activeSensors.Remove(sensor);
                // A sensor still waiting for the next scan leaves that queue too.
                waitingToStart = new Queue<ISensorSimulator>(waitingToStart.Where(waiting => waiting != sensor));
                // The sensor is not queued for OnScanComplete; when the last one is removed, the
                // simulator resets only after the scan is also cleared.
                Monitor.Pulse(lockObject);
            }
        }

        private void SimulatorThreadProc()
        {
            // total ticks so far
            long simTicksSoFar = 0;
            Stopwatch simTimer = new Stopwatch();


            // Sensors are started outside the lock, so their callbacks cannot deadlock with
            // callers of AddSensor or SetScanner.
            List<ISensorSimulator> tempSensors = new List<ISensorSimulator>();
            double xLocation = 0;
            double yLocation = 0;

            while (!abortSimulatorThread)
            {
                // Zero ticks means idle: either before the first scan or after a reset when no
                // sensors were left.
                if (simTicksSoFar == 0)
                {
                    // Scan hasn't started yet: wait until there's something active
                    lock (lockObject)
                    {
                        // Also wakes for active sensors without a scan, so sensors added with
                        // waitForScan false get time slices with no beam movement.
                        while (pendingScan == null && activeSensors.Count == 0)
                        {
                            if (abortSimulatorThread)
                            {
                                return;
                            }

                            Monitor.Wait(lockObject, 100);
                        }

                        // Takes the pending scanner only when there is one, so a scan that ran
                        // without sensors is kept when one joins, and scan stays null when only
                        // sensors are active.
                        // don't start any sensors until this point.
                        if (pendingScan != null)
                        {
                            scan = pendingScan;
                            pendingScan = null;
                            Log.Debug("Starting Scan");
                            scan.Start();
                            xLocation = scan.BeamX;
                            yLocation = scan.BeamY;

                            // Start any sensors that are waiting
                            while (waitingToStart.Count > 0)
                            {
                                ISensorSimulator sensor = waitingToStart.Dequeue();
                                Log.DebugFormat("Dequeued {0} from waitingToStart queue", sensor);
                                tempSensors.Add(sensor);
                                activeSensors.Add(sensor);
                            }
                        }
                    }

                    // Each waiting sensor gets OnScanStart and then its first beam position at the
                    // scan's start, in that order.
                    foreach (ISensorSimulator sensor in tempSensors)
                    {
                        Log.DebugFormat("Calling OnScanStart() on {0} (from waitingToStart queue)", sensor);
                        sensor.OnScanStart();
                        Log.DebugFormat("Calling OnBeamMoved({1}, {2}) on {0} (from waitingToStart queue)", sensor, xLocation, yLocation);
                        sensor.OnBeamMoved(xLocation, yLocation);
                    }
                    tempSensors.Clear();

                    simTicksSoFar = 0;
                    simTimer.Reset();
                    simTimer.Start();
                }

                // Scanning has started: simulate the pixel data, this function
                // will block until either the next pixel is required, or until
                // the next simulation event is due.
                simTicksSoFar += SimulatePixelData();

                // Slight CPU saver
                long timerTicksBetweenWaits = (long)(Stopwatch.Frequency * 0.010);
                // Pauses once simulated time runs more than 10 ms ahead of the wall clock. For
                // example, with 12 ms simulated and 1 ms elapsed, this waits until about 7 ms
                // remain.
                if (simTicksSoFar - simTimer.ElapsedTicks > timerTicksBetweenWaits)
                {
                    WaitUntilTimeHasPassed(simTimer, simTicksSoFar, false);
                }

                MoveBeamIfNecessary();

                // Read without the lock; SetScanner can clear it at any time, and the next loop
                // sees the change.
                if (scan == null)
                {
                    // Scan has finished: make sure we don't get too far ahead in terms of
                    // real timer/pixel time to prevent events firing way too soon.
                    WaitUntilTimeHasPassed(simTimer, simTicksSoFar, true);

                    lock (lockObject)
                    {
                        while (waitingToFinish.Count > 0)
                        {
                            ISensorSimulator sensor = waitingToFinish.Dequeue();
                            Log.DebugFormat("Calling OnScanComplete() on {0} (from waitingToFinish queue)", sensor);
                            // Called under the lock, so a sensor that calls back into AddSensor or
                            // RemoveSensor from another thread blocks until the drain finishes.
                            sensor.OnScanComplete();
                        }

                        // Stop the simulator if no one is listening
                        if (activeSensors.Count == 0)
                        {
                            Log.Debug("No sensors left: Resetting simulator");
                            // Returning to zero sends the loop back to the idle wait. If sensors
                            // remain, time keeps running with no scanner and only time slices
                            // happen.
                            simTicksSoFar = 0;
                            simTimer.Reset();
                            simTimer.Stop();
                        }
                        // Wakes SetScanner, which is waiting for waitingToFinish to empty.
                        Monitor.Pulse(lockObject);
                    }
                }
            }
        }

        // Determines when the beam has moved from it's current location and should
        // move to the next pixel.
        private void MoveBeamIfNecessary()
        {
            // Collected under the lock and notified outside it, so sensors can call back into the
            // controller from OnBeamMoved.
            List<ISensorSimulator> activeSensorsCopy = new List<ISensorSimulator>();
            double xLocation = 0;
            double yLocation = 0;

            lock (lockObject)
            {
                if (scan != null)
                {
                    if (scan.IsScanning)
                    {
                        // Returns early while the scanner has not reached its next pixel, so
                        // sensors only get one notification per pixel.
                        if (!scan.MoveToNextPixel())
                        {
                            // beam doesn't happen to be at next pixel yet.
                            return;
                        }
                    }

                    // Beam has moved: fire an event on each of the listening sensors.
                    if (scan.IsScanning)
                    {
                        xLocation = scan.BeamX;
                        yLocation = scan.BeamY;
                        foreach (ISensorSimulator sensor in activeSensors)
                        {
                            activeSensorsCopy.Add(sensor);
                        }
                    }
                }
            }

            foreach (ISensorSimulator sensor in activeSensorsCopy)
            {
                sensor.OnBeamMoved(xLocation, yLocation);
            }
        }

        /// <summary>
        /// Work out the maximum 'slice' of time we can simulate: this is limited by how long
        /// pixel data lasts for
        /// </summary>
        private long GetSliceTicks(long ticksSoFar, long maximumSliceTicks)
        {
            // Slices are capped at MaxSliceTime, for example 1 ms is 10000 ticks with a 10 MHz
            // Stopwatch.
            long lSliceTime = Math.Min(GetRemainingTicksAtPixel(), maximumSliceTicks);

            // Only allow zero-length pixel times if ticksSoFar > 0 (that is, some time slices have been processed since
            // the scan began)
            if (ticksSoFar == 0)
            {
                // Before any slice has run with no active scan, there is no pixel time, so one
                // full slice runs instead of ending at once.
                if (scan == null || !scan.IsScanning)
                {
                    lSliceTime = maximumSliceTicks;
                }
            }

            // Prevent an endless loop of 0-length time slices while waiting for the next pixel to occur
            if (scan != null && lSliceTime <= 0 && !scan.CanMoveToNextPixel)
            {
                lSliceTime = maximumSliceTicks;
            }
            return lSliceTime;
        }

        /// <summary>
        /// Simulates a slice of pixel data for all sensors
        /// </summary>
        /// <returns>Number of simulated ticks in this call</returns>
        private long SimulatePixelData()
        {
            long lMaximumSliceTime = (long)(MaxSliceTime * Stopwatch.Frequency);
            long lTimerTicksBetweenWaits = (long)(Stopwatch.Frequency * 0.010);
            Stopwatch timer = Stopwatch.StartNew();

            long lTicksSoFar = 0;
            long lSliceTime;

            // Runs until sensors report no time left at the current pixel, which can mean many
            // slices for one pixel.
            while ((lSliceTime = GetSliceTicks(lTicksSoFar, lMaximumSliceTime)) > 0)
            {
                if (abortSimulatorThread)
                {
                    // Returning 0 looks like an idle state to the caller, which then sees the
                    // abort flag in its loop condition.
                    return 0;
                }

                SimulatePixelDataTimeSlice(lSliceTime);
                // Counts simulated time, not wall time. Ten 1 ms slices add 10 ms even if they
                // took 2 ms to run.
                lTicksSoFar += lSliceTime;

                // Prevent the simulator getting too far ahead in times where there are a lot of events:
                // the problem is that this method will keep simulating pixel data until it has consumed all
                // pixel data for the current pixel - so if there are a lot of events it will be way ahead
                // of schedule. (It'll keep going until all simulated pixel data ticks for a given beam position
                // have completed - which will often run way ahead of real time).
                if (lTicksSoFar - timer.ElapsedTicks > lTimerTicksBetweenWaits)
                {
                    WaitUntilTimeHasPassed(timer, lTicksSoFar, false);
                }
            }

            return lTicksSoFar;
        }

        private void SimulatePixelDataTimeSlice(long sliceTicks)
        {
            lock (lockObject)
            {
                // Sensors run under the lock, so AddSensor and RemoveSensor block until the slice
                // ends; a sensor must not wait on another thread that needs this lock.
                foreach (ISensorSimulator sensor in activeSensors)
                {
                    sensor.DoTimeSlice(sliceTicks);
                }
            }
        }

        /// <summary>
        /// Works out how many ticks remain: ticks here are a 1/Stopwatch.Frequency portion of a second.
        /// </summary>
        /// <returns>Number of ticks remaining at current pixel.</returns>
        private long GetRemainingTicksAtPixel()
        {
            long lMaximumTicks = 0;
            lock (lockObject)
            {
                // The longest remaining time of any sensor is used, so the scan stays at a pixel
                // until every sensor is done. With no sensors this is 0.
                foreach (ISensorSimulator sensor in activeSensors)
                {
                    // we want to the longest slice possible, not the smallest.
                    lMaximumTicks = Math.Max(lMaximumTicks, sensor.RemainingTicksAtPixel);
                }
            }
            return lMaximumTicks;
        }

        /// <summary>
        /// Waits until the specified time (given in ticks) has passed.
        /// </summary>
        private void WaitUntilTimeHasPassed(Stopwatch timer, long ticksRequired, bool accurate)
        {
            // A stopped timer means the scan was reset, and waiting on its frozen time would never
            // end.
            if (!timer.IsRunning)
            {
                // timer's no longer running: scan stopped
                return;
            }

            // Do a mix of expensive Thread.Sleep(10 or 1) calls, then one or more cheap SpinWait calls.
            long longSleepThresholdTicks = (long)(0.05 * Stopwatch.Frequency);
            // Sleeps 10 ms while more than 50 ms remain, then 1 ms while more than 5 ms remain.
            // Each Sleep can run past its time, so these margins keep the wait from overshooting.
            while (ticksRequired - timer.ElapsedTicks > longSleepThresholdTicks)
            {
                if (abortSimulatorThread)
                {
                    return;
                }
                Thread.Sleep(10);
            }

            long shortSleepThresholdTicks = (long)(0.005 * Stopwatch.Frequency);
            while (ticksRequired - timer.ElapsedTicks > shortSleepThresholdTicks)
            {
                if (abortSimulatorThread)
                {
                    return;
                }
                Thread.Sleep(1);
            }

            // Only the end of a scan spins to the exact tick; other callers accept up to about 5
            // ms of lead.
            if (accurate)
            {
                while (ticksRequired - timer.ElapsedTicks > 0)
                {
                    if (abortSimulatorThread)
                    {
                        return;
                    }
                    // A busy wait for the last few milliseconds, where Sleep is too coarse.
                    Thread.SpinWait(100);
                }
            }
        }
    }
}
