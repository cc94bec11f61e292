/*
 * Simulated sensor driven by scan start, beam moves and scan end, and advanced in tick-sized time
 * slices.
 */
namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Simulation
{
    public interface ISensorSimulator
    {
        void OnScanStart();

        void OnBeamMoved(double x, double y);

        void OnScanComplete();

        void DoTimeSlice(long sliceTicks);

        long RemainingTicksAtPixel { get; }
    }
} // end namespace
