namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    /// <summary>
    /// SaveState and RestoreState pass an opaque object; only values from SaveState are valid
    /// input.
    /// </summary>
    internal interface ISaveServerState
    {
        /// <summary>
        /// Saves the state of this object
        /// </summary>
        /// <returns>An opaque blob that can be passed to RestoreState</returns>
        object SaveState();

        /// <summary>
        /// Clears the saved state.
        /// </summary>
        void ClearState();

        /// <summary>
        /// Restores the state of this object
        /// </summary>
        /// <param name="state">An object returned from a previous call to SaveState</param>
        void RestoreState(object state);

    }

} // end namespace
