#region Usings

using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;

#endregion

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Simulation
{
    /// <summary>
    /// A queue of allocated unmanaged memory buffers.
    /// Buffers are managed as follows:
    /// - Buffers are allocated with Allocate().
    /// - At this point all buffers will be in the FreeBuffers queue.
    /// - Call GetNextSendBuffer() to obtain the first buffer for sending.
    /// - Once send data has been written to the buffer, call BufferFilled(). This will move the buffer to 
    ///   the FullBuffers queue. The BufferWaitHandle event will also be signaled at this point.
    /// - Call GetNextReceiveBuffer() to obtain a buffer for receiving.
    /// - Once the data received has been read from the buffer, call BufferProcessed(). This will move the buffer
    ///   to the ProcessedBuffers queue, and requeue processed buffers once there are enough of them.
    /// - Continue until Dispose() is called.
    /// </summary>
    internal class BufferQueue : IDisposable
    {
        /// <summary>
        /// Guards the free and full queues and the current send buffer. The processed queue is
        /// touched outside it in BufferProcessed, so that method must only be called from the
        /// single receiving thread.
        /// </summary>
        private object bufferSync = new object();
        /// <summary>
        /// The count equals the number of full buffers not yet claimed, so a receiver waits on it
        /// once before each GetNextReceiveBuffer; without that wait the full queue can be empty and
        /// Dequeue throws.
        /// </summary>
        private Semaphore bufferAvailableSemaphore;
        private IntPtr bufferMemory;
        private int bufferSize;
        private int bufferCount;
        private int requeueThreshold;
        private Queue<IntPtr> freeBuffers;
        private Queue<IntPtr> fullBuffers;
        private Queue<IntPtr> processedBuffers;
        private IntPtr currentSendBuffer;
        private IntPtr currentReceiveBuffer;

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~BufferQueue()
        {
            // Only the unmanaged block is freed here; the semaphore is a managed object with its
            // own finalizer and must not be touched during finalization.
            Dispose(false);
        }

        #region IDisposable implementation

        /// <summary>
        /// Cleans up this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases this object's memory.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && bufferAvailableSemaphore != null)
            {
                bufferAvailableSemaphore.Close();
                bufferAvailableSemaphore = null;
            }

            if (bufferMemory != IntPtr.Zero)
            {
                // All buffers share this one block, so after this every pointer handed out by the
                // queue is dangling.
                Marshal.FreeHGlobal(bufferMemory);
                bufferMemory = IntPtr.Zero;
            }
        }

        #endregion

        /// <summary>
        /// Gets the Buffer Ready Event, signaled whenever a buffer is filled with acquisition data. The ready event is signaled once for
        /// each buffer filled in this way.
        /// </summary>
        public Semaphore BufferWaitHandle
        {
            get { return bufferAvailableSemaphore; }
        }

        /// <summary>
        /// The currently active send buffer.
        /// </summary>
        public IntPtr CurrentSendBuffer
        {
            get { return currentSendBuffer; }
        }

        /// <summary>
        /// The currently active receive buffer.
        /// </summary>
        public IntPtr CurrentReceiveBuffer
        {
            get { return currentReceiveBuffer; }
        }

        /// <summary>
        /// Gets the size of each buffer.
        /// </summary>
        public int BufferLength
        {
            get { return bufferSize; }
        }

        /// <summary>
        /// Gets the number of buffers in the queue.
        /// </summary>
        public int BufferCount
        {
            get { return bufferCount; }
        }

        /// <summary>
        /// Allocates unmanaged buffers.
        /// </summary>
        /// <param name="size">Individual buffer size, in bytes.</param>
        /// <param name="count">Number of buffers to create.</param>
        /// <param name="requeueThreshold">Number of buffers to accumulate before moving them back into the Free Buffers
        /// queue.</param>
        public void Allocate(int size, int count, int requeueThreshold)
        {
            bufferSize = size;
            bufferCount = count;
            this.requeueThreshold = requeueThreshold;
            freeBuffers = new Queue<IntPtr>(count);
            fullBuffers = new Queue<IntPtr>(count);
            processedBuffers = new Queue<IntPtr>(count);
            // The maximum count equals the buffer count, so a Release with all buffers already
            // signaled throws SemaphoreFullException; each filled buffer must be released exactly
            // once.
            bufferAvailableSemaphore = new Semaphore(0, count);

            // One contiguous block of count * size bytes, for example 8 buffers of 65536 bytes is
            // 524288 bytes. The product is an int, so a size and count whose product passes
            // int.MaxValue overflows before the allocation.
            bufferMemory = Marshal.AllocHGlobal(count * size);

            lock (bufferSync)
            {
                for (int i = 0; i < count; i++)
                {
                    freeBuffers.Enqueue(GetBuffer(i));
                }
            }
        }

        /// <summary>
        /// Obtains an IntPtr to a buffer, by index.
        /// </summary>
        private IntPtr GetBuffer(int index)
        {
            if (index < 0 || index >= bufferCount)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            // The offset is computed as int before widening, so index * size must stay below
            // int.MaxValue; buffer 3 of size 1000 sits 3000 bytes past the base.
            return new IntPtr(bufferMemory.ToInt64() + (bufferSize * index));
        }

        /// <summary>
        /// Gets the next read buffer.
        /// </summary>
        public IntPtr GetNextReceiveBuffer()
        {
            lock (bufferSync)
            {
                // Throws InvalidOperationException when no buffer is full, which is why callers
                // wait on BufferWaitHandle first.
                currentReceiveBuffer = fullBuffers.Dequeue();
            }
            return currentReceiveBuffer;
        }

        /// <summary>
        /// Marks the current receive buffer as processed.
        /// </summary>
        public void BufferProcessed()
        {
            if (currentReceiveBuffer != IntPtr.Zero)
            {
                // When no receive buffer is current, nothing is added, but the threshold check
                // below still runs.
                processedBuffers.Enqueue(currentReceiveBuffer);
                currentReceiveBuffer = IntPtr.Zero;
            }

            // Buffers return to the free queue only in batches of requeueThreshold; with a
            // threshold of 4, the sender can starve until the fourth buffer is processed. A
            // threshold larger than the buffer count means buffers never return.
            if (processedBuffers.Count >= requeueThreshold)
            {
                lock (bufferSync)
                {
                    while (processedBuffers.Count > 0)
                    {
                        freeBuffers.Enqueue(processedBuffers.Dequeue());
                    }
                }
            }
        }

        /// <summary>
        /// Blocks until a free buffer is available, then marks the buffer as current and returns a pointer to it.
        /// </summary>
        public IntPtr GetNextSendBuffer()
        {
            return GetNextSendBuffer(-1);
        }

        /// <summary>
        /// Blocks until a free buffer is available or a timeout elapses and throws a TimeoutException if a buffer is not available. 
        /// When a buffer is available it is marked as current and a pointer to it is returned.
        /// </summary>
        /// <param name="millisecondsTimeout">timeout in milliseconds to wait for availability of a free buffer; -1 to wait indefinitely</param>
        /// <returns></returns>
        public IntPtr GetNextSendBuffer(int millisecondsTimeout)
        {
            IntPtr p = TryGetNextSendBuffer(millisecondsTimeout);
            // A null pointer is the timeout marker from TryGetNextSendBuffer, since a real buffer
            // address is never zero.
            if (p == IntPtr.Zero)
            {
                throw new TimeoutException();
            }
            return p;
        }

        /// <summary>
        /// Blocks until a free buffer is available or a timeout elapses; if a buffer is not available IntPtr.Zero is returned. 
        /// When a buffer is available it is marked as current and a pointer to it is returned.
        /// </summary>
        /// <param name="millisecondsTimeout">timeout in milliseconds to wait for availability of a free buffer; -1 to wait indefinitely</param>
        /// <returns>Next buffer pointer or IntPtr.Zero if timed out.</returns>
        public IntPtr TryGetNextSendBuffer(int millisecondsTimeout)
        {
            // Polls rather than blocking on a handle: nothing signals when a buffer returns to the
            // free queue, so the loop rechecks until one appears or the time is up.
            Stopwatch sw = Stopwatch.StartNew();
            while (true)
            {
                lock (bufferSync)
                {
                    if (freeBuffers.Count > 0)
                    {
                        currentSendBuffer = freeBuffers.Dequeue();
                        break;
                    }
                }

                // The timeout is only checked after a failed attempt, so a timeout of 0 still
                // takes a buffer that is already free. Any negative value other than -1 times out
                // on the first miss.
                if (millisecondsTimeout != -1 && sw.ElapsedMilliseconds > millisecondsTimeout)
                {
                    return IntPtr.Zero;
                }

                // Sleep(0) gives up the time slice only to threads of equal priority, so this loop
                // keeps a core busy while the queue is empty.
                Thread.Sleep(0); // let the acquisition server clean the queue of processed buffers
            }
            return currentSendBuffer;
        }

        /// <summary>
        /// Marks the current send buffer as filled and signals the BufferWaitHandle event.
        /// </summary>
        public void BufferFilled()
        {
            lock (bufferSync)
            {
                // If no send buffer is current, IntPtr.Zero is queued as a full buffer and later
                // returned to the receiver.
                fullBuffers.Enqueue(currentSendBuffer);
                currentSendBuffer = IntPtr.Zero;
            }

            // Released outside the lock; the receiver may wake and dequeue at once, which is fine
            // because the buffer is already in the full queue.
            bufferAvailableSemaphore.Release();
        }
    }
}
