using System.Windows;

using NORVOLOR.Mustang.Acquisition.CommonData.E2H.RegionOfInterest;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.RegionOfInterest;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    /// <summary>
    /// Older scan setup path, reached through IScanManager.LegacyAdapter.
    /// </summary>
    internal interface ILegacyScanManager
    {
        /// <summary>
        /// Used by the positron confocal imaging server to set up a scan.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <param name="chords">The chords.</param>
        /// <param name="pixelSize">The pixel size in microns.</param> 
		/// <param name="scanFrameCount">The scan frame count.</param>
        void SetupScan(CommonData.E2H.RegionOfInterest.Point offset, IChordList chords, double pixelSize, int scanFrameCount);        
		
		/// <summary>
        /// Used by the synchronised E to H fast templated imaging server to setup a scan
        /// </summary>
        /// <param name="scanVectors">The list of ScanVectors</param>
        /// <param name="pixelSize">The size of the pixels</param>
		/// <param name="scanFrameCount">The scan frame count.</param>
        void SetupScan(IScanVectorList scanVectors, double pixelSize, int scanFrameCount);

        /// <summary>
        /// Vectors given to the last SetupScan call.
        /// </summary>
        IScanVectorList RequestedScanVectors { get; }

        /// <summary>
        /// Request to pause the scan.
        /// </summary>
        /// <returns>false if the scan is in a state such that it cannot be paused.</returns>
        /// <remarks>
        /// This will only take effect if the stop-mode is "immediate".
        /// This will also only take effect if this acquirer is in master mode.
        /// </remarks>
        bool TryPauseScan();

        /// <summary>
        /// Request to resume the scan.
        /// </summary>
        /// <returns>false if the scan is in a state such that it cannot be resumed.</returns>
        /// <remarks>
        /// This will only take effect if the stop-mode is "immediate".
        /// This will also only take effect if this acquirer is in master mode.
        /// </remarks>
        bool TryResumeScan();

        /// <summary>
        /// Gets or sets the size of each pixel in the scan
        /// </summary>
        Size PixelSize
        {
            // Both width and height, unlike the single double in SetupScan.
            get;
            set;
        }

        /// <summary>
        /// Create a shallow copy of this object.
        /// </summary>
        /// <returns>A copy of this sccanner.</returns>
        /// <remarks>
        /// This is required for acquirers that share resources that need to
        /// perform acquisition/scanning tasks AFTER the acquisition. Since the
        /// next 'SetupScan' call could be issued while that acquisition is in
        /// progress, this copied instance will have its own unique state.
        /// </remarks>
        ILegacyScanManager ShallowCopy();
    }
}
