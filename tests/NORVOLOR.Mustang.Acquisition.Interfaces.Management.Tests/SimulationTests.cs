/*
 * Exercises the simulation classes with small test doubles and bounded waits. The
 * SimulationController tests pair a LineScanner, which walks x = 0, 1, 2 ... along y = 0 and then
 * stops, with a Sensor that logs each callback as a string and counts time slices. The tests block
 * on the Sensor's ThirdPixel event, so the callbacks must come from another thread, and the tests
 * read the log only after that wait or a bounded spin. The MonitorThread tests check that a
 * signalled wait handle is reported with its index and handle, and that bad handle arrays are
 * rejected. The BufferQueue and EventCache tests trace one full cycle of each type's state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Simulation;
using Xunit;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Tests
{
    public class SimulationControllerTests
    {
        /// <summary>
        /// Upper limit for each wait in the controller tests, so a stuck simulation fails the test
        /// after ten seconds instead of hanging the run.
        /// </summary>
        private static readonly TimeSpan Bound = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Scans the pixels (0, 0), (1, 0), ... once.
        /// </summary>
        private class LineScanner : IScanSimulator
        {
            /// <summary>
            /// Number of pixels in the line; the position starts at pixel 0.
            /// </summary>
            private readonly int pixels;
            private int pixel;

            public LineScanner(int pixels) => this.pixels = pixels;

            public void Start() => IsScanning = true;

            /// <summary>
            /// With pixels = 3 the position goes 0 to 1, then 1 to 2, returning true each time; the
            /// next call returns false and ends the scan, and the position stays at the last pixel.
            /// </summary>
            public bool MoveToNextPixel()
            {
                if (pixel + 1 < pixels)
                {
                    pixel++;
                    return true;
                }

                IsScanning = false;
                return false;
            }

            public void Finished() => IsScanning = false;

            public double BeamX => pixel;

            public double BeamY => 0;

            public bool IsScanning { get; private set; }

            /// <summary>
            /// False once the scan has ended or the last pixel is reached, so a caller that checks
            /// it first never sees the false return of MoveToNextPixel.
            /// </summary>
            public bool CanMoveToNextPixel => IsScanning && pixel + 1 < pixels;
        }

        /// <summary>
        /// Stays a millisecond of simulated time at each beam position.
        /// </summary>
        private class Sensor : ISensorSimulator
        {
            /// <summary>
            /// Stopwatch ticks in one millisecond: Stopwatch.Frequency is ticks per second, so a
            /// frequency of 10,000,000 gives 10,000.
            /// </summary>
            private readonly long ticksAtPixel = Stopwatch.Frequency / 1000;
            /// <summary>
            /// Ticks left at the current beam position; each beam move resets it and each time
            /// slice lowers it, and it can drop below zero.
            /// </summary>
            private long remaining;

            public List<string> Events { get; } = new List<string>();

            /// <summary>
            /// Set when the beam reaches x = 2, the third pixel of a LineScanner, so a test can
            /// block until the scan has got that far.
            /// </summary>
            public ManualResetEventSlim ThirdPixel { get; } = new ManualResetEventSlim();

            /// <summary>
            /// A public field so that Interlocked.Increment can take it by ref; the tests read it
            /// from their own thread.
            /// </summary>
            public int Slices;

            public void OnScanStart() => Add("start");

            public void OnBeamMoved(double x, double y)
            {
                Add($"beam {x},{y}");
                // Each new position starts a fresh millisecond of dwell.
                remaining = ticksAtPixel;
                if (x == 2)
                {
                    ThirdPixel.Set();
                }
            }

            public void OnScanComplete() => Add("complete");

            public void DoTimeSlice(long sliceTicks)
            {
                Interlocked.Increment(ref Slices);
                remaining -= sliceTicks;
            }

            /// <summary>
            /// Clamped so a slice larger than what was left reports zero: with 10,000 ticks left
            /// and a 15,000-tick slice, it gives 0, not -5,000.
            /// </summary>
            public long RemainingTicksAtPixel => Math.Max(remaining, 0);

            private void Add(string e)
            {
                // Callbacks come from the controller's thread while the test thread may read the
                // list, so writes are serialised on the list itself.
                lock (Events)
                {
                    Events.Add(e);
                }
            }
        }

        [Fact]
        public void BeamMovesReachTheWaitingSensorsButNotARemovedOneAndClearingTheScannerCompletesThem()
        {
            // Both sensors are added as waiting, and one is removed before any scanner exists; the
            // test expects no callbacks until a scanner is set, and none ever for the removed
            // sensor.
            using (var controller = new SimulationController())
            {
                var sensor = new Sensor();
                var removed = new Sensor();
                controller.AddSensor(removed, true);
                controller.AddSensor(sensor, true);
                controller.RemoveSensor(removed);
                Assert.Empty(sensor.Events);

                controller.SetScanner(new LineScanner(3));
                // Blocks until the third pixel; ThirdPixel is set from the controller's thread.
                Assert.True(sensor.ThirdPixel.Wait(Bound));
                Assert.False(controller.ContainsSensor(removed));
                // Clearing the scanner runs on a task, so if it blocks, the bounded wait fails the
                // test instead of stalling it; clearing must end the scan with a complete
                // callback.
                Assert.True(Task.Run(() => controller.SetScanner(null)).Wait(Bound));

                Assert.Equal(new[] { "start", "beam 0,0", "beam 1,0", "beam 2,0", "complete" }, sensor.Events);
                Assert.Empty(removed.Events);
                // The slice count depends on timing, so only a lower bound of three is checked.
                Assert.True(sensor.Slices >= 3);
                controller.RemoveSensor(sensor);
                Assert.False(controller.ContainsSensor(sensor));
            }
        }

        [Fact]
        public void ASensorJoiningAScanThatRunsWithoutSensorsGetsItsBeamMovesAndCompletion()
        {
            using (var controller = new SimulationController())
            {
                var scanner = new LineScanner(3);
                controller.SetScanner(scanner);
                // Waits until the scan, running with no sensors, has moved to x = 1 before the
                // sensor joins.
                Assert.True(SpinWait.SpinUntil(() => scanner.BeamX == 1, Bound));

                var sensor = new Sensor();
                controller.AddSensor(sensor, true);
                Assert.True(sensor.ThirdPixel.Wait(Bound));
                Assert.True(Task.Run(() => controller.SetScanner(null)).Wait(Bound));

                // The joining sensor gets a start but no move for a pixel reached before it
                // joined, so only x = 2 follows.
                Assert.Equal(new[] { "start", "beam 2,0", "complete" }, sensor.Events);
            }
        }

        [Fact]
        public void ASensorThatDoesNotWaitStartsAtOnceAndGetsTimeSlices()
        {
            using (var controller = new SimulationController())
            {
                var sensor = new Sensor();
                // false means the sensor does not wait for a scanner.
                controller.AddSensor(sensor, false);

                // With no scanner set, the test expects an immediate start and a beam move to (-1,
                // -1).
                Assert.Equal(new[] { "start", "beam -1,-1" }, sensor.Events);
                // Slices arrive without any scanner; SpinUntil polls the count that Interlocked
                // updates.
                Assert.True(SpinWait.SpinUntil(() => sensor.Slices > 0, Bound));
            }
        }
    }

    public class MonitorThreadTests
    {
        [Fact]
        public void ReportsStartTheSignalledHandleAndStop()
        {
            // Two handles, so signalling the second checks that Index is the position in the array
            // and Handle is the same object.
            var handles = new WaitHandle[] { new AutoResetEvent(false), new AutoResetEvent(false) };
            var started = new ManualResetEventSlim();
            var stopped = new ManualResetEventSlim();
            // TrySetResult keeps only the first notification, and later ones are ignored.
            var notified = new TaskCompletionSource<MonitorNotifyEventArgs>();

            using (var monitor = new MonitorThread(handles))
            {
                monitor.Started += (s, e) => started.Set();
                monitor.Stopped += (s, e) => stopped.Set();
                monitor.Notify += (s, e) => notified.TrySetResult(e);
                monitor.Start();
                Assert.True(started.Wait(TimeSpan.FromSeconds(10)));

                ((AutoResetEvent)handles[1]).Set();
                Assert.True(notified.Task.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(1, notified.Task.Result.Index);
                Assert.Same(handles[1], notified.Task.Result.Handle);

                monitor.Stop();
                Assert.True(stopped.Wait(TimeSpan.FromSeconds(10)));
            }

            // The test expects a null handle, an empty array and an array with a null element to
            // raise ArgumentNullException, and 64 handles to raise ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new MonitorThread((WaitHandle)null));
            Assert.Throws<ArgumentNullException>(() => new MonitorThread(new WaitHandle[0]));
            Assert.Throws<ArgumentNullException>(() => new MonitorThread(new WaitHandle[] { null }));
            Assert.Throws<ArgumentException>(() => new MonitorThread(Enumerable.Range(0, 64).Select(i => (WaitHandle)new AutoResetEvent(false)).ToArray()));
        }

        [Fact]
        public void AHandleSignalledBeforeStartIsReported()
        {
            // Created signalled; an auto-reset event is cleared by the first wait that sees it, so
            // a Notify after Start shows that the monitor's wait consumed the signal.
            var handle = new AutoResetEvent(true);
            var notified = new ManualResetEventSlim();

            using (var monitor = new MonitorThread(handle))
            {
                monitor.Notify += (s, e) => notified.Set();
                monitor.Start();
                Assert.True(notified.Wait(TimeSpan.FromSeconds(10)));
            }
        }
    }

    public class BufferQueueTests
    {
        [Fact]
        public void BuffersGoRoundAndReturnAtTheThreshold()
        {
            using (var queue = new BufferQueue())
            {
                // With Allocate(16, 2, 2), the test expects two send buffers 16 bytes apart.
                queue.Allocate(16, 2, 2);
                var first = queue.GetNextSendBuffer(0);
                // BufferFilled passes the buffer just taken over to the receive side.
                queue.BufferFilled();
                var second = queue.GetNextSendBuffer(0);
                queue.BufferFilled();
                Assert.Equal(16, second.ToInt64() - first.ToInt64());
                // Both buffers are filled and none is processed, so asking for another send buffer
                // times out with TimeoutException.
                Assert.Throws<TimeoutException>(() => queue.GetNextSendBuffer(20));

                // WaitOne(0) polls without blocking; the handle is signalled while a filled buffer
                // waits to be received.
                Assert.True(queue.BufferWaitHandle.WaitOne(0));
                // Buffers are received in the order they were filled.
                Assert.Equal(first, queue.GetNextReceiveBuffer());
                queue.BufferProcessed();
                // After one buffer is processed, TryGetNextSendBuffer still returns IntPtr.Zero
                // instead of throwing; buffers come back to the send side only once both are
                // processed.
                Assert.Equal(IntPtr.Zero, queue.TryGetNextSendBuffer(20));

                Assert.True(queue.BufferWaitHandle.WaitOne(0));
                Assert.Equal(second, queue.GetNextReceiveBuffer());
                queue.BufferProcessed();
                // Nothing is left to receive, so the handle is unsignalled, and the send side
                // starts over at the first buffer.
                Assert.False(queue.BufferWaitHandle.WaitOne(0));
                Assert.Equal(first, queue.GetNextSendBuffer(0));
            }
        }
    }

    public class EventCacheTests
    {
        [Fact]
        public void MakesSizeNewEventsThenReusesThemUntilReset()
        {
            int made = 0;
            // Random is seeded with 1 so the reuse picks repeat from run to run; the factory
            // counts its calls in made.
            var cache = new EventCache<int>(3, () => ++made, new Random(1));

            // Each of the first three calls creates a new event.
            Assert.Equal(new[] { 1, 2, 3 }, new[] { cache.GetNext(), cache.GetNext(), cache.GetNext() });
            for (int i = 0; i < 20; i++)
            {
                Assert.InRange(cache.GetNext(), 1, 3);
            }

            // The twenty further calls only reused the three events.
            Assert.Equal(3, made);
            // After Reset, the next call creates a fresh event, the fourth from the factory.
            cache.Reset();
            Assert.Equal(4, cache.GetNext());
            // A size of 0 and a null factory are rejected; the two-argument constructor needs no
            // Random.
            Assert.Throws<ArgumentOutOfRangeException>(() => new EventCache<int>(0, () => 0));
            Assert.Throws<ArgumentNullException>(() => new EventCache<int>(1, null));
        }
    }
}
