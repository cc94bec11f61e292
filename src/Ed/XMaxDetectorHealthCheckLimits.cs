/*
 * Holds the fixed numeric windows used to judge XMax detector health readings, each as a MIN and
 * MAX pair. They cover supply rail voltages, a reference voltage, and board and detector
 * temperatures in four groups named with PRE15, 15, 17 and 30. Four functions turn a preset value
 * into a tolerance window for comparing a measurement against that preset. Every member is a
 * static get-only property, so none of the values can be replaced at run time.
 */
using System;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    public static class XMaxDetectorHealthCheckLimits
    {
        /// <summary>
        /// The RAW pairs are wider and sit higher than the plain P24V pair: 24.0 to 28.5 against
        /// 23.2 to 24.8.
        /// </summary>
        public static double POWER_RAW_P24V_MIN => 24.0;
        public static double POWER_RAW_P24V_MAX => 28.5;
        /// <summary>
        /// For negative rails, MIN is the more negative bound, so a plain MIN &lt;= value &lt;= MAX
        /// check works on signed readings. For example, -25.0 passes against -28.5 and -24.0.
        /// </summary>
        public static double POWER_RAW_N24V_MIN => -28.5;
        public static double POWER_RAW_N24V_MAX => -24.0;
        public static double POWER_P24V_MIN => 23.2;
        public static double POWER_P24V_MAX => 24.8;
        public static double POWER_N24V_MIN => -24.8;
        public static double POWER_N24V_MAX => -23.2;
        public static double POWER_P5V_MIN => 4.75;
        public static double POWER_P5V_MAX => 5.25;
        public static double POWER_N5V_MIN => -5.25;
        public static double POWER_N5V_MAX => -4.75;
        public static double POWER_P5VA_MIN => 4.75;
        public static double POWER_P5VA_MAX => 5.25;
        public static double POWER_P5VM_MIN => 4.75;
        public static double POWER_P5VM_MAX => 5.25;
        /// <summary>
        /// The P11VM window runs from 9.2 to 11.5, a width of 2.3, against 0.5 for each of the 5 V
        /// windows.
        /// </summary>
        public static double POWER_P11VM_MIN => 9.2;
        public static double POWER_P11VM_MAX => 11.5;
        public static double POWER_P2V5_MIN => 2.45;
        public static double POWER_P2V5_MAX => 2.55;
        /// <summary>
        /// Each temperature group has backboard, frontboard and detector windows. The detector
        /// minimum is -100 in the PRE15 and 15 groups and -80 in the 17 and 30 groups.
        /// </summary>
        public static double TEMPERATURE_PRE15_BACKBOARD_MIN => 0.0;
        public static double TEMPERATURE_PRE15_BACKBOARD_MAX => 50.0;
        public static double TEMPERATURE_PRE15_FRONTBOARD_MIN => 0.0;
        public static double TEMPERATURE_PRE15_FRONTBOARD_MAX => 40.0;
        public static double TEMPERATURE_PRE15_DETECTOR_MIN => -100.0;
        public static double TEMPERATURE_PRE15_DETECTOR_MAX => 40.0;
        /// <summary>
        /// Integer literals here convert implicitly to double, so 55 yields 55.0 like the other
        /// entries.
        /// </summary>
        public static double TEMPERATURE_15_BACKBOARD_MIN => 0;
        public static double TEMPERATURE_15_BACKBOARD_MAX => 55;
        public static double TEMPERATURE_15_FRONTBOARD_MIN => 0;
        public static double TEMPERATURE_15_FRONTBOARD_MAX => 45;
        public static double TEMPERATURE_15_DETECTOR_MIN => -100;
        public static double TEMPERATURE_15_DETECTOR_MAX => 45;
        public static double TEMPERATURE_17_BACKBOARD_MIN => 0;
        public static double TEMPERATURE_17_BACKBOARD_MAX => 55;
        public static double TEMPERATURE_17_FRONTBOARD_MIN => 0;
        public static double TEMPERATURE_17_FRONTBOARD_MAX => 45;
        public static double TEMPERATURE_17_DETECTOR_MIN => -80;
        public static double TEMPERATURE_17_DETECTOR_MAX => 45;
        public static double TEMPERATURE_30_BACKBOARD_MIN => 0.0;
        public static double TEMPERATURE_30_BACKBOARD_MAX => 52.0;
        public static double TEMPERATURE_30_FRONTBOARD_MIN => 0.0;
        public static double TEMPERATURE_30_FRONTBOARD_MAX => 45.0;
        public static double TEMPERATURE_30_DETECTOR_MIN => -80.0;
        public static double TEMPERATURE_30_DETECTOR_MAX => 45.0;
        // Safety offset for preset voltages
        public static Func<double, double> Power_PresetMin { get; } = t => t * 1.05 - 2;
        /// <summary>
        /// Together with Power_PresetMin above, this builds a window around a preset t. For t =
        /// -100, Min gives -107 and Max gives -93; for t = 20, they give 19 and 21. The 2 always
        /// pushes outward, while the 5 percent term widens the window only for negative presets.
        /// </summary>
        public static Func<double, double> Power_PresetMax { get; } = t => t * 0.95 + 2;
        /// <summary>
        /// Peltier windows are the preset divided by 6.9, plus or minus 0.3. A preset of 13.8 gives
        /// 1.7 to 2.3.
        /// </summary>
        public static Func<double, double> Peltier_PresetMin { get; } = t => (t / 6.9) - 0.3;
        public static Func<double, double> Peltier_PresetMax { get; } = t => (t / 6.9) + 0.3;
    }
}
