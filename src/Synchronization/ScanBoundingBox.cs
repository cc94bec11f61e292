/*
 * A rectangle given by its minimum X and Y corner plus a width and height, set only in the
 * constructor; the scan tracker subtracts X_Min and Y_Min to make positions relative to it.
 */
namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    public class ScanBoundingBox
    {
        public ScanBoundingBox(double x_Min, double y_Min, double width, double height)
        {
            X_Min = x_Min;
            Y_Min = y_Min;
            Width = width;
            Height = height;
        }

        public double Height { get; private set; }

        public double Width { get; private set; }

        public double X_Min { get; private set; }

        public double Y_Min { get; private set; }
    }
}
