namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    /// <summary>
    /// Required interface for all E to H and Saturn imaging servers. 
    /// </summary>
    internal interface ILegacySynchronizedScan
    {
        /// <summary>
        /// Initialiazes the scan. Called when a scan is about to be started.
        /// </summary>
        /// <param name="scanVectors"></param>
        void InitializeScan(IScanVectorList scanVectors);

        /// <summary>
        /// SMS <-> Image Server functionality adapter to set up the scan in
        ///  the long term.
        /// </summary>
        ISynchronizedScan LegacyAdapter { get; set; }

        /// <summary>
        /// The current pixel size from the scan manager
        /// </summary>
        double PixelSize { get; }

        /// <summary>
        /// Return value reports whether the pause was accepted.
        /// </summary>
        bool TryPause();

        bool TryResume();
    }
} // end namespace
