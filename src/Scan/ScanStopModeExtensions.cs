#region Usings

using System;

using NORVOLOR.Mustang.Acquisition.CommonData.E2H;

#endregion

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Scan
{
    /// <summary>
    /// Conversions from StopMode to ScanStopMode.
    /// </summary>
    internal static class ScanStopModeExtensions
    {
        /// <summary>
        /// Converts a StopMode value to a ScanStopMode value.
        /// </summary>
        public static ScanStopMode ToScanStopMode(this StopMode stopMode)
        {
            // Only Immediate and EndOfFrame are mapped; any new StopMode value throws until a case
            // is added here.
            switch (stopMode)
            {
                case StopMode.Immediate:
                    return ScanStopMode.Immediate;
                case StopMode.EndOfFrame:
                    return ScanStopMode.EndOfFrame;
                default:
                    // Invariant formatting keeps the message the same in every culture.
                    throw new ArgumentException(FormattableString.Invariant($"Unhandled stop mode: {stopMode}"));
            }
        }
    }
}
