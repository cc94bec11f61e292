/*
 * Declares a disposable device server that raises Disposed and takes a write-only DeviceRemoved
 * flag, so callers can set the flag but never read it.
 */
using System;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management
{
    internal interface IDeviceServer : IDisposable
    {
        event EventHandler Disposed;

        bool DeviceRemoved { set; }
    }
}
