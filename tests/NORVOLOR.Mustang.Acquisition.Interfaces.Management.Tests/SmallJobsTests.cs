/*
 * Checks small helper types one at a time, with fixed inputs and expected outputs. It covers stop
 * mode conversion, parsing and building of composite package ids, property value display strings
 * and update batches, and the detector health check limits and published property keys, which are
 * read through reflection. It also covers the merging of non-cooperation reasons and the spectrum
 * buffer's enable, flush-when-full and flush-on-demand behaviour. The tests share no state.
 */
using System;
using System.Linq;
using System.Reflection;
using NORVOLOR.Mustang.Acquisition.CommonData.E2H;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Cooperation;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Scan;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.WDS;
using Xunit;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Tests
{
    public class StopModeTests
    {
        [Fact]
        public void ConvertsImmediateAndEndOfFrameAndRejectsOthers()
        {
            Assert.Equal(ScanStopMode.Immediate, StopMode.Immediate.ToScanStopMode());
            Assert.Equal(ScanStopMode.EndOfFrame, StopMode.EndOfFrame.ToScanStopMode());
            // A StopMode value outside the defined members is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => ((StopMode)42).ToScanStopMode());
        }
    }

    public class CompositePackageIdTests
    {
        [Fact]
        public void SplitsAndBuildsCompositeIds()
        {
            // For a quoted id, the test expects the quotes and spaces to be removed, with the text
            // before the colon as the package id and the text after it as the serial number.
            Assert.Equal("AB12", CompositePackageID.PackageId("\"AB 12:XY\""));
            Assert.Equal("XY", CompositePackageID.DetectorSerialNo("\"AB 12:XY\""));
            // Without a colon, the whole text is the package id and the serial number is empty;
            // null and empty input give an empty string.
            Assert.Equal("PKG", CompositePackageID.PackageId("PKG"));
            Assert.Equal(string.Empty, CompositePackageID.DetectorSerialNo("PKG"));
            Assert.Equal(string.Empty, CompositePackageID.PackageId(null));
            Assert.Equal(string.Empty, CompositePackageID.DetectorSerialNo(""));
            // With several colons, the serial number is only the text between the first and second
            // colons.
            Assert.Equal("B", CompositePackageID.DetectorSerialNo("A:B:C"));

            // In this example each part loses its quotes, colons and spaces, the package part is
            // cut to 7 characters (ABCDEFGHI to ABCDEFG), the serial part to 8 (123456789 to
            // 12345678), and the two are joined by a colon.
            Assert.Equal("ABCDEFG:12345678", CompositePackageID.CompositeID("\"AB:CDEF GHI\"", "1234 56789"));
            // An empty serial number still leaves the colon.
            Assert.Equal("PKG:", CompositePackageID.CompositeID("PKG", ""));
            // Unlike PackageId, CompositeID does not accept a null package id.
            Assert.Throws<NullReferenceException>(() => CompositePackageID.CompositeID(null, "1"));
        }
    }

    public class PropertyValueTests
    {
        [Fact]
        public void EdValuesShowUnitsAndBatchesCheckForNull()
        {
            // The unit is appended in parentheses only when one is given.
            Assert.Equal("Temperature1 (C)", new PropertyValue("T1", "Temperature1", 20.5, "C", "F1").DisplayString);
            Assert.Equal("Temperature1", new PropertyValue("T1", "Temperature1", 20.5).DisplayString);
            // An error value carries no Value and reports IsError.
            var error = PropertyValue.PropertyValueError("T1", "No reading");
            Assert.True(error.IsError);
            Assert.Null(error.Value);

            var update = new PropertyValueUpdateEventArgs();
            update.AddProperty(error);
            // AddRange keeps null entries, while AddProperty(null) and AddRange(null) throw;
            // entries stay in the order they were added.
            update.AddRange(new PropertyValue[] { null });
            Assert.Equal(new[] { error, null }, update.Properties);
            Assert.Throws<ArgumentNullException>(() => update.AddProperty(null));
            Assert.Throws<ArgumentNullException>(() => update.AddRange(null));
        }

        [Fact]
        public void PropertyAccessValuesShowUnitsAndBatchesCheckForNull()
        {
            // The nested PropertyAccess types are checked against the same rules.
            Assert.Equal("HV (V)", new PropertyAccess.PropertyValue("HV", "HV", 100, "V", null).DisplayString);
            Assert.True(PropertyAccess.PropertyValue.PropertyValueError("HV", "Broken").IsError);

            var update = new PropertyAccess.PropertyValueUpdateEventArgs();
            update.AddRange(new[] { new PropertyAccess.PropertyValue("HV", "HV", 100) });
            Assert.Single(update.Properties);
            Assert.Throws<ArgumentNullException>(() => update.AddProperty(null));
            Assert.Throws<ArgumentNullException>(() => update.AddRange(null));
        }
    }

    public class HealthCheckLimitsAndPropertyNamesTests
    {
        /// <summary>
        /// Reads a public static property by name and casts it to double; a missing property makes
        /// GetProperty return null, so the call throws and the test fails.
        /// </summary>
        private static double Limit(Type type, string name) => (double)type.GetProperty(name).GetValue(null);

        [Fact]
        public void EveryFixedMinimumIsBelowItsMaximum()
        {
            foreach (var type in new[] { typeof(XActDetectorHealthCheckLimits), typeof(XMaxDetectorHealthCheckLimits) })
            {
                // Each _MIN property is paired with the property of the same name ending in _MAX;
                // the NotEmpty check stops the loop from passing with nothing to compare.
                var minimums = type.GetProperties().Where(p => p.Name.EndsWith("_MIN")).ToList();
                Assert.NotEmpty(minimums);
                // The property name is passed as the assertion message, so a failure names the
                // limit.
                Assert.All(minimums, p => Assert.True(Limit(type, p.Name) < Limit(type, p.Name.Replace("_MIN", "_MAX")), p.Name));
            }
        }

        [Fact]
        public void PresetWindowsFollowThePreset()
        {
            // Preset-based windows are checked at sample presets; for example, a preset of 100
            // must give a voltage window of 90 to 110.
            Assert.Equal((90, 110), (XActDetectorHealthCheckLimits.HVVoltage_PresetMin(100), XActDetectorHealthCheckLimits.HVVoltage_PresetMax(100)));
            Assert.Equal((-28, -22), (XActDetectorHealthCheckLimits.PrimaryTemperatureExtended_PresetMin(-30), XActDetectorHealthCheckLimits.PrimaryTemperatureExtended_PresetMax(-30)));
            // For doubles, the third argument of Assert.Equal is the number of decimal places
            // compared, so rounding error in the limit arithmetic is ignored.
            Assert.Equal(0.7, XActDetectorHealthCheckLimits.SecondaryCurrent_PresetMin(8), 9);
            Assert.Equal(2.2, XActDetectorHealthCheckLimits.PrimaryCurrent_PresetMax(5.6), 9);
            // For the back voltage, the test only checks that a sample reading falls inside the
            // window, not the exact bounds.
            Assert.InRange(-14.1, XActDetectorHealthCheckLimits.BackVoltage_PresetMin(0), XActDetectorHealthCheckLimits.BackVoltage_PresetMax(0));
            Assert.InRange(-18.5, XActDetectorHealthCheckLimits.BackVoltage_PresetMin(8), XActDetectorHealthCheckLimits.BackVoltage_PresetMax(8));
            Assert.Equal(9.7, XMaxDetectorHealthCheckLimits.Peltier_PresetMin(69), 9);
            Assert.Equal(10.3, XMaxDetectorHealthCheckLimits.Peltier_PresetMax(69), 9);
            // At a preset of 24, the power window must equal the fixed P24V limits.
            Assert.Equal(XMaxDetectorHealthCheckLimits.POWER_P24V_MIN, XMaxDetectorHealthCheckLimits.Power_PresetMin(24), 9);
            Assert.Equal(XMaxDetectorHealthCheckLimits.POWER_P24V_MAX, XMaxDetectorHealthCheckLimits.Power_PresetMax(24), 9);
        }

        [Fact]
        public void PublishedKeysArePrefixAndFieldName()
        {
            // Every public static field, consts included, that is not named in exceptions must
            // hold the prefix followed by its own name.
            void Check(Type type, string prefix, params string[] exceptions)
            {
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !exceptions.Contains(f.Name)))
                {
                    Assert.Equal(prefix + field.Name, field.GetValue(null));
                }
            }

            // SecondaryPower breaks the pattern and is checked on its own.
            Check(typeof(XActDetectorPropertyNames), "XAct_", nameof(XActDetectorPropertyNames.SecondaryPower));
            Check(typeof(XMaxDetectorPropertyNames), "XMax_");
            Check(typeof(CassandraDetectorPropertyNames), "Cassandra_");
            Check(typeof(EdDetectorPropertyNames), "EdDetector_");
            // The WDS keys have no prefix, so each one equals its field name.
            Check(typeof(WDSPropertyNames), "");
            Assert.Equal("XActSecondaryPower", XActDetectorPropertyNames.SecondaryPower);
        }
    }

    public class NonCooperationReasonsTests
    {
        [Fact]
        public void AddAllReasonsMergesAndIgnoresANullSource()
        {
            // Collection initializers add items through the type's Add method.
            var reasons = new NonCooperationReasons { new NonCooperationReason("busy") };
            var more = new NonCooperationReasons { new NonCooperationReason("calibrating"), new NonCooperationReason(null) };

            reasons.AddAllReasons(more);
            reasons.AddAllReasons(null);

            // Merged reasons keep their order, a null reason is kept, and a null source adds
            // nothing.
            Assert.Equal(new[] { "busy", "calibrating", null }, reasons.Select(r => r.Reason));
        }
    }

    public class SpectrumBufferTests
    {
        [Fact]
        public void DropsWhileDisabledAndFlushesWhenFullOrAsked()
        {
            var flushed = new System.Collections.Generic.List<int[]>();
            // Capacity is 3; the callback copies the first count events at the time of the call.
            var buffer = new SpectrumBuffer<int>(3, (events, count) => flushed.Add(events.Take(count).ToArray()));

            // The buffer starts disabled, so this event is dropped, and Flush with nothing
            // buffered does not call back.
            buffer.AddEvent(1);
            buffer.Enabled = true;
            buffer.Flush();
            Assert.Empty(flushed);

            foreach (var channel in new[] { 2, 3, 4, 5 })
            {
                buffer.AddEvent(channel);
            }

            // The third event fills the buffer and triggers a flush of exactly 2, 3 and 4; event 5
            // starts the next batch.
            Assert.Equal(new[] { 2, 3, 4 }, Assert.Single(flushed));
            buffer.Flush();
            // Flush sends the partial batch with a count of 1.
            Assert.Equal(new[] { 5 }, flushed[1]);
            // A capacity of 0 and a null callback are rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => new SpectrumBuffer<int>(0, (e, c) => { }));
            Assert.Throws<ArgumentNullException>(() => new SpectrumBuffer<int>(1, null));
        }
    }
}
