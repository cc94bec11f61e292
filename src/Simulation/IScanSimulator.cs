/*
 * Simulated beam scan stepped pixel by pixel. MoveToNextPixel reports success, and BeamX and BeamY
 * give the position.
 */
namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Simulation
{
    public interface IScanSimulator
    {
        void Start();

        bool MoveToNextPixel();

        void Finished();

        double BeamX { get; }

        double BeamY { get; }

        bool IsScanning { get; }

        bool CanMoveToNextPixel { get; }
    }
} // end namespace
