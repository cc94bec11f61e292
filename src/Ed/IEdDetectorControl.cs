namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    /// <summary>
    /// Legacy delegate for flush methods
    /// </summary>
    internal delegate void FlushCallback<T>(T[] buffer, int count);
}
