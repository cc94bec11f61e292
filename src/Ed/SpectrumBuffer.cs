namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    #region Usings

    using System;

    #endregion

    /// <summary>
    /// Buffers simulated spectrum events and flushes them through a callback.
    /// </summary>
    /// <typeparam name="T">Type used to store spectrum channels.</typeparam>
    internal class SpectrumBuffer<T>
    {
        /// <summary>
        /// Stores emulated spectrum data.
        /// </summary>
        private T[] buffer;
        /// <summary>
        /// The number of events held; always below buffer.Length between calls, because reaching
        /// the length flushes.
        /// </summary>
        private int bufferOffset;
        private FlushCallback<T> callback;
        private bool enabled;

        /// <summary>
        /// Initializes a new instance of the SpectrumBuffer class.
        /// </summary>
        public SpectrumBuffer(int size, FlushCallback<T> callback)
        {
            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException("size", "Size must be > 0");
            }

            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }
            this.callback = callback;

            buffer = new T[size];
            // Events added before Enabled is set are dropped silently.
            enabled = false;    // disabled until acquisition is configured.
        }

        /// <summary>
        /// Writes any buffered events to the callback, then clears the buffer.
        /// </summary>
        public virtual void Flush()
        {
            if (bufferOffset > 0)
            {
                // only flush if there are spectra: this prevents unnecessary spectrum load events
                // when the instrument is in 'passive' scanning mode.
                callback(buffer, bufferOffset);   // flush to pixel data
                // The callback gets the shared array and a count; it must copy what it needs
                // before returning, because the next event overwrites the array.
                Clear();
            }
        }

        /// <summary>
        /// Clears any cached events from the buffer.
        /// </summary>
        public virtual void Clear()
        {
            bufferOffset = 0;
        }

        /// <summary>
        /// Adds a new spectrum event, which will be flushed at the end of the next available time slice.
        /// </summary>
        public virtual void AddEvent(T channel)
        {
            if (!enabled)
            {
                return;
            }

            // Flushing at full length below keeps this index in range, unless a subclass overrides
            // Flush without clearing.
            buffer[bufferOffset++] = channel;

            // If there's no more room in the buffer then flush it immediately.
            if (bufferOffset == buffer.Length)
            {
                Flush();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the buffer will hold simulated spectra or not.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }
    }
}
