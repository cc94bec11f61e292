namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    #region Usings

    using System;

    #endregion

    /// <summary>
    /// Provides limits for health check properties.
    /// XactDetectorController performs basic validation on all health check properties: that is, the simplest statement
    /// of validity for each hardware device selected is performed. However in some cases a range of values should be
    /// checked, and this is done using the approach described here:
    /// 
    /// The XActHealthCheckLimits class provides static, named members for determining a valid range of values for a given hardware
    /// property. For static hardware properties (that is, properties that do not change as the instrument is in operation) this
    /// won't be a problem, but for dynamic hardware properties additional logic is required.
    /// 
    /// For dynamic properties, each '_PresetMin'/'_PresetMax' member is a function that takes the preset value and returns
    /// the corresponding limit.
    /// 
    /// Two sets of values are provided for PrimaryTemperature: this is because the optimum temperature steps up/down a few degrees at
    /// regular intervals and is different between Standard/Fast mode acquisition.
    /// 
    /// These values have been determined through observation whist watching the instrument as it operates: no other controls are
    /// in place at this time.
    /// </summary>
    public static class XActDetectorHealthCheckLimits
    {
        /// <summary>
        /// Gets the minimim valid value for the 2.5V reference voltage.
        /// </summary>
        public static double P2V5_REFERENCE_VOLTAGE_MIN
        {
            get
            {
                // The window is 2.5 V plus or minus 0.05 V.
                return 2.45;
            }
        }


        /// <summary>
        /// Gets the maximim valid value for the 2.5V reference voltage.
        /// </summary>
        public static double P2V5_REFERENCE_VOLTAGE_MAX
        {
            get
            {
                return 2.55;
            }
        }

        /// <summary>
        /// Gets the minimim valid value for N24.
        /// </summary>
        public static double N24V_RAIL_MIN
        {
            get
            {
                // For the negative rail, MIN is the more negative bound: -26 to -22 V.
                return -26;
            }
        }


        /// <summary>
        /// Gets the maximim valid value for N24.
        /// </summary>
        public static double N24V_RAIL_MAX
        {
            get
            {
                return -22;
            }
        }


        /// <summary>
        /// Gets the minimim valid value for P24.
        /// </summary>
        public static double P24V_RAIL_MIN
        {
            get
            {
                return 22;
            }
        }


        /// <summary>
        /// Gets the maximim valid value for P24.
        /// </summary>
        public static double P24V_RAIL_MAX
        {
            get
            {
                return 26;
            }
        }

        /// <summary>
        /// Gets the minimum valid value for BoardTemperature1
        /// </summary>
        public static double BOARD_TEMPERATURE1_MIN
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the maximum valid value for BoardTemperature1
        /// </summary>
        public static double BOARD_TEMPERATURE1_MAX
        {
            get
            {
                return 50;
            }
        }

        /// <summary>
        /// Gets the minimum valid value for BoardTemperature2
        /// </summary>
        public static double BOARD_TEMPERATURE2_MIN
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the maximum valid value for BoardTemperature2
        /// </summary>
        public static double BOARD_TEMPERATURE2_MAX
        {
            get
            {
                return 60;
            }
        }

        /// <summary>
        /// Gets the minimim valid value for HVVoltage.
        /// </summary>
        public static Func<double, double> HVVoltage_PresetMin { get; } = (v) =>
        {
            // A preset of 100 allows 90 to 110.
            return v - 10;
        };


        /// <summary>
        /// Gets the maximim valid value for HVVoltage.
        /// </summary>
        public static Func<double, double> HVVoltage_PresetMax { get; } = (v) =>
        {
            return v + 10;
        };

        /// <summary>
        /// Gets the minimim valid value for BackVoltage.
        /// </summary>
        public static Func<double, double> BackVoltage_PresetMin { get; } = (v) =>
        {
            return -14.1 - (v * 0.55) - 10;
        };


        /// <summary>
        /// Gets the maximim valid value for BackVoltage.
        /// Observed between -14.1v and -19.9v starting at 0, was
        /// 0 = -14.1v
        /// 2 = -15.2v
        /// 4 = -16.3v
        /// 6 = -17.4v
        /// 8 = -18.5v
        /// </summary>
        public static Func<double, double> BackVoltage_PresetMax { get; } = (v) =>
        {
            // The observed reading falls 0.55 V per preset step from -14.1 V at 0; the window is
            // that reading plus or minus 10 V, so a preset of 0 allows -24.1 to -4.1.
            return -14.1 - (v * 0.55) + 10;
        };

        /// <summary>
        /// Gets the minimim valid value for RingNVoltage.
        /// </summary>
        public static Func<double, double> RingNVoltage_PresetMin { get; } = (v) =>
        {
            return v - 10;
        };


        /// <summary>
        /// Gets the maximim valid value for RingNVoltage.
        /// </summary>
        public static Func<double, double> RingNVoltage_PresetMax { get; } = (v) =>
        {
            return v + 10;
        };

        /// <summary>
        /// Gets the minimim valid value for SubstrateVoltage
        /// </summary>
        public static Func<double, double> SubstrateVoltage_PresetMin { get; } = (v) =>
        {
            // A preset of 20 allows 19 to 21.
            return v - 1;
        };


        /// <summary>
        /// Gets the maximim valid value for SubstrateVoltage
        /// </summary>
        public static Func<double, double> SubstrateVoltage_PresetMax { get; } = (v) =>
        {
            return v + 1;
        };


        /// <summary>
        /// Gets the minimim valid value for Ring1Voltage
        /// </summary>
        public static Func<double, double> Ring1Voltage_PresetMin { get; } = (v) =>
        {
            return v - 5;
        };

        /// <summary>
        /// Gets the maximim valid value for Ring1Voltage
        /// </summary>
        public static Func<double, double> Ring1Voltage_PresetMax { get; } = (v) =>
        {
            return v + 5;
        };

        /// <summary>
        /// Gets the minimim valid value for SecondaryTemperature. Requested temp - 3 degrees.
        /// </summary>
        public static Func<double, double> SecondaryTemperature_PresetMin { get; } = (t) =>
        {
            return t - 3;
        };

        /// <summary>
        /// Gets the maximim valid value for SecondaryTemperature. Requested temp + 3 degrees.
        /// </summary>
        public static Func<double, double> SecondaryTemperature_PresetMax { get; } = (t) =>
        {
            return t + 3;
        };

        /// <summary>
        /// Gets the minimim valid value for PrimaryTemperature. Requested temp - 3 degrees (for standard response speed)
        /// </summary>
        public static Func<double, double> PrimaryTemperature_PresetMin { get; } = (t) =>
        {
            return t - 3;
        };

        /// <summary>
        /// Gets the maximim valid value for PrimaryTemperature. Requested temp + 3 degrees (for standard response speed)
        /// </summary>
        public static Func<double, double> PrimaryTemperature_PresetMax { get; } = (t) =>
        {
            return t + 3;
        };

        /// <summary>
        /// Gets the minimim valid value for PrimaryTemperatureExtended. Requested temp + 5 degrees - 3 degrees for fast response speed
        /// </summary>
        public static Func<double, double> PrimaryTemperatureExtended_PresetMin { get; } = (t) =>
        {
            // The fast-mode window is centred 5 degrees above the preset; a preset of -30 allows
            // -28 to -22.
            return t + 5 - 3;
        };

        /// <summary>
        /// Gets the maximim valid value for PrimaryTemperatureExtended. Requested temp + 5 degrees + 3 degrees for fast response speed
        /// </summary>
        public static Func<double, double> PrimaryTemperatureExtended_PresetMax { get; } = (t) =>
        {
            return t + 5 + 3;
        };

        /// <summary>
        /// Gets the minimim valid value for SecondaryCurrent.
        /// </summary>
        public static Func<double, double> SecondaryCurrent_PresetMin { get; } = (v) =>
        {
            // A preset of 8 gives 1 - 0.3 = 0.7.
            return (v / 8) - 0.300; // account for 'some jitter'

        };

        /// <summary>
        /// Gets the maximim valid value for SecondaryCurrent.
        /// </summary>
        public static Func<double, double> SecondaryCurrent_PresetMax { get; } = (v) =>
        {
            return (v / 8) + 0.300; // account for 'some jitter'
        };

        /// <summary>
        /// Gets the minimim valid value for PrimaryCurrent.
        /// </summary>
        public static Func<double, double> PrimaryCurrent_PresetMin { get; } = (v) =>
        {
            // The bounds use different divisors; a preset of 5.6 gives 5.6 / 3.9 - 0.2 ≈ 1.24 for
            // the minimum.
            return (v / 3.9) - 0.200; // account for 'some jitter'
        };

        /// <summary>
        /// Gets the maximim valid value for PrimaryCurrent.
        /// </summary>
        public static Func<double, double> PrimaryCurrent_PresetMax { get; } = (v) =>
        {
            // A preset of 5.6 gives 5.6 / 2.8 + 0.2 = 2.2, so the window is wider than a symmetric
            // margin.
            return (v / 2.8) + 0.200; // account for 'some jitter'
        };
    }
}
