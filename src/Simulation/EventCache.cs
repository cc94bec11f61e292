#region Usings

using System;

#endregion

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Simulation
{
    /// <summary>
    /// Cache for a fixed number of events to prevent excessive heap allocations during simulation.
    /// </summary>
    /// <typeparam name="T">Type for events.</typeparam>
    internal class EventCache<T>
    {
        /// <summary>
        /// Called once per slot until the cache fills; after that it is never called again until
        /// Reset.
        /// </summary>
        public delegate T EventGenerator();

        private int size;
        private EventGenerator generator;
        private T[] events;
        private int eventCount;
        private Random random;

        /// <summary>
        /// Initializes a new instance of EventCache with the required number of events.
        /// </summary>
        /// <param name="size">Number of events in this cache.</param>
        /// <param name="generator">Delegate called to create new events for the cache.</param>
        public EventCache(int size, EventGenerator generator)
            : this(size, generator, new Random())
        {
        }

        internal EventCache(int size, EventGenerator generator, Random random)
        {
            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException("size", "size must be > 0");
            }
            if (generator == null)
            {
                throw new ArgumentNullException("generator");
            }

            this.size = size;
            this.generator = generator;
            // Taking the Random from the caller allows a seeded generator so the choice of
            // repeated events can be reproduced.
            this.random = random;
            Reset();
        }

        /// <summary>
        /// Clears cached events and allows a new batch to be generated.
        /// </summary>
        public void Reset()
        {
            // A new array rather than clearing the old one, so events handed out before the reset
            // stay valid for callers that still hold them.
            events = new T[size];
            eventCount = 0;
        }

        /// <summary>
        /// Returns a random cached event, or creates a new one.
        /// </summary>
        public T GetNext()
        {
            if (eventCount >= events.Length)
            {
                // Once full, events are reused at random with repetition, so a cache of 100 always
                // returns the same 100 objects. Callers must not change a returned reference-type
                // event.
                return events[random.Next(events.Length)];
            }

            // Assigns the slot and then advances the count, so the first `size` calls each create
            // a new event.
            return events[eventCount++] = generator();
        }
    }
}
