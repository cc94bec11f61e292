/*
 * Checks the two adapters between the older pixel-vector scan interfaces and the scan-object
 * interfaces. LegacyScanManagerAdapter multiplies vectors or chords by the pixel size into
 * LineScanShapes for IScanManager.SetupScan. It keeps that pixel size so it can divide requested
 * scan objects back into vectors. LegacySynchronizedScanAdapter divides scan objects by the legacy
 * device's own pixel size and refuses the members it has no counterpart for. Each test reads what
 * reached the fake from its recorded calls.
 */
using System;
using System.Linq;
using System.Windows;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.RegionOfInterest;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Acquisition;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl.Shapes;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization.Adapter;
using Xunit;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Tests
{
    public class LegacyScanManagerAdapterTests
    {
        private readonly Fake<IScanManager> scanManager = new Fake<IScanManager>();

        /// <summary>
        /// Picks the one SetupScan call the fake recorded, failing if there were none or several,
        /// and unpacks its four arguments in call order.
        /// </summary>
        private (IScanObjectCollection Objects, int Frames, int Repeats, Size PixelSize) SetupScanCall()
        {
            var args = scanManager.Calls.Single(c => c.Name == nameof(IScanManager.SetupScan)).Args;
            return ((IScanObjectCollection)args[0], (int)args[1], (int)args[2], (Size)args[3]);
        }

        [Fact]
        public void SetupScanFromVectorsReachesTheScanManagerInPhysicalUnits()
        {
            var adapter = new LegacyScanManagerAdapter(scanManager.Object);

            adapter.SetupScan(new ScanVectorList(new[] { new ScanVector(2, 4, 3, 1, 0) }), 0.5, 2);

            var call = SetupScanCall();
            Assert.Equal((2, 0, new Size(0.5, 0.5)), (call.Frames, call.Repeats, call.PixelSize));
            // Each pixel value is multiplied by 0.5, so start (2, 4) becomes (1, 2) and step (1,
            // 0) becomes (0.5, 0), still with 3 pixels.
            Assert.Equal(new ILineScanShape[] { new LineScanShape(1, 2, 0.5, 0, 3) }, call.Objects.Lines);
            Assert.Equal(new Size(0.5, 0.5), adapter.PixelSize);
        }

        [Fact]
        public void SetupScanFromChordsShiftsByTheOffsetAndAnEmptyListGivesANullObject()
        {
            var adapter = new LegacyScanManagerAdapter(scanManager.Object);

            // The chord is scaled first and the offset is then added in physical units: (3 × 0.5 +
            // 1, 2 × 0.5 + 10) gives the start (2.5, 11), with 4 pixels.
            adapter.SetupScan(new CommonData.E2H.RegionOfInterest.Point(1, 10), new ChordList { new Chord(3, 2, 4) }, 0.5, 1);
            adapter.SetupScan(new ScanVectorList(), 0.5, 1);

            var calls = scanManager.Calls.Where(c => c.Name == nameof(IScanManager.SetupScan)).Select(c => (IScanObjectCollection)c.Args[0]).ToList();
            Assert.Equal(new ILineScanShape[] { new LineScanShape(2.5, 11, 0.5, 0, 4) }, calls[0].Lines);
            // An empty vector list still reaches the scan manager, as a collection holding one
            // null object.
            Assert.Null(Assert.Single(calls[1]));
        }

        [Fact]
        public void RequestedScanVectorsNeedAPixelSize()
        {
            var adapter = new LegacyScanManagerAdapter(scanManager.Object);
            // The fake answers null for the unset RequestedScanObjects, and the adapter passes
            // null on.
            Assert.Null(adapter.RequestedScanVectors);

            scanManager.Returns["get_RequestedScanObjects"] = new ScanObjectCollection { new ScanObject(new LineScanShapeList(new LineScanShape(1, 2, 0.5, 0, 3))) };
            // A new adapter has no pixel size to divide by.
            Assert.Throws<InvalidOperationException>(() => adapter.RequestedScanVectors);

            adapter.PixelSize = new Size(0.5, 0.5);
            // Dividing by 0.5 gives back start (2, 4), step (1, 0) and 3 pixels.
            Assert.Equal(new[] { new ScanVector(2, 4, 3, 1, 0) }, adapter.RequestedScanVectors);
            Assert.Throws<ArgumentNullException>(() => new LegacyScanManagerAdapter(null));
        }

        [Fact]
        public void PauseAndResumeAreUserInitiatedAndACopyKeepsItsOwnPixelSize()
        {
            var adapter = new LegacyScanManagerAdapter(scanManager.Object) { PixelSize = new Size(1, 1) };
            scanManager.Returns[nameof(IScanManager.TryPauseScan)] = true;

            Assert.True(adapter.TryPauseScan());
            // TryResumeScan has no answer set, so the fake returns false, and the adapter hands
            // each result back as given.
            Assert.False(adapter.TryResumeScan());
            Assert.All(scanManager.Calls, c => Assert.Equal(PauseResumeReason.UserInitiated, c.Args[0]));

            // The copy's pixel size changes without touching the original.
            var copy = adapter.ShallowCopy();
            copy.PixelSize = new Size(2, 2);
            Assert.Equal(new Size(1, 1), adapter.PixelSize);
        }
    }

    public class LegacySynchronizedScanAdapterTests
    {
        private readonly Fake<ILegacySynchronizedScan> legacy = new Fake<ILegacySynchronizedScan>();

        [Fact]
        public void InitializeScanConvertsScanObjectsWithTheLegacyPixelSize()
        {
            // The legacy device gives its pixel size as one number, which divides both x and y.
            legacy.Returns["get_PixelSize"] = 0.5;
            ISynchronizedScan adapter = new LegacySynchronizedScanAdapter(legacy.Object);

            adapter.InitializeScan(new ScanObjectCollection { new ScanObject(new LineScanShapeList(new LineScanShape(1, 2, 0.5, 0, 3))) }, 0);

            var vectors = (IScanVectorList)legacy.Calls.Single(c => c.Name == nameof(ILegacySynchronizedScan.InitializeScan)).Args[0];
            Assert.Equal(new[] { new ScanVector(2, 4, 3, 1, 0) }, vectors);
        }

        [Fact]
        public void PauseAndResumeReachTheLegacyDeviceAndTheRestIsRefused()
        {
            legacy.Returns[nameof(ILegacySynchronizedScan.TryResume)] = true;
            ISynchronizedScan adapter = new LegacySynchronizedScanAdapter(legacy.Object);

            Assert.False(adapter.TryPause(PauseResumeReason.UserInitiated));
            Assert.True(adapter.TryResume(PauseResumeReason.UserInitiated));

            Assert.Throws<ArgumentNullException>(() => adapter.InitializeScan(null, 0));
            // An empty collection with a second argument of 1 is refused.
            Assert.Throws<InvalidOperationException>(() => adapter.InitializeScan(new ScanObjectCollection(), 1));
            // Members with no legacy counterpart throw NotSupportedException, even subscribing to
            // the frame event.
            Assert.Throws<NotSupportedException>(() => adapter.IsIdle);
            Assert.Throws<NotSupportedException>(() => adapter.Abort(false));
            Assert.Throws<NotSupportedException>(() => adapter.ScanFrameComplete += (s, e) => { });
            Assert.Throws<NotSupportedException>(() => adapter.StopEndOfFrame());
        }
    }
}
