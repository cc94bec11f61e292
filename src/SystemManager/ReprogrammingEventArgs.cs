/*
 * Event data wrapping one reprogramming status, typed by T so handlers can receive the completed
 * subtype without casting. A null status throws at construction.
 */
using System;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    public class ReprogrammingEventArgs<T> : EventArgs
        where T : ReprogrammingStatus
    {
        public ReprogrammingEventArgs(T status)
        {
            if (status == null)
            {
                throw new ArgumentNullException(nameof(status));
            }

            Status = status;
        }

        public T Status { get; }
    }
}
