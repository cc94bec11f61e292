using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.RegionOfInterest;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization.Adapter;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    /// <summary>
    /// A simple list of instances of the <see cref="ScanVector"/> class.
    /// </summary>
    internal class ScanVectorList : IScanVectorList
    {
        /// <summary>
        /// Cached on read of ScanBoundingBox and recomputed once the list's version has changed.
        /// </summary>
        private ScanBoundingBox scanBoundingBox;
        private int scanBoundingBoxVersion;
        private List<ScanVector> scanVectors;
        /// <summary>
        /// Bumped by every mutating member; CloneableEnumerator compares it to detect a list
        /// changed during enumeration.
        /// </summary>
        private int version;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanVectorList"/> class that
        /// is empty and has the default initial capacity.
        /// </summary>
        public ScanVectorList()
        {
            scanVectors = new List<ScanVector>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanVectorList"/> class that
        /// holds the vectors of the scan shape of the specified scan object.
        /// </summary>
        public ScanVectorList(IScanObject scanObject, Size pixelSize)
        {
            scanVectors = new List<ScanVector>();
            // A null object or null shape yields an empty list rather than an exception.
            if (scanObject?.Shape != null)
                scanVectors.AddRange(scanObject.Shape.Vectors(pixelSize));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanVectorList"/> class that
        /// holds the vectors of the scan shapes of the specified scan objects.
        /// </summary>
        public ScanVectorList(IScanObjectCollection scanObjectCollection, Size pixelSize)
        {
            scanVectors = new List<ScanVector>();
            // A null collection yields an empty list rather than an exception.
            if (scanObjectCollection != null)
                scanVectors.AddRange(scanObjectCollection.Vectors(pixelSize));
        }

        public ScanVectorList(IEnumerable<ScanVector> collection)
        {
            // Copies the sequence at construction, so later changes to the source are not seen.
            scanVectors = new List<ScanVector>(collection);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanVectorList"/> class that
        /// is empty and has the specified initial capacity.
        /// </summary>
        public ScanVectorList(int capacity)
        {
            scanVectors = new List<ScanVector>(capacity);
        }
        /// <summary>
        /// Each chord becomes a horizontal run: step (1, 0) per pixel, chord length as pixel count.
        /// A null chord list throws in Select before the list is built.
        /// </summary>
        public ScanVectorList(IChordList chordList)
            : this(chordList.Select(c => new ScanVector(c.X, c.Y, c.Length, 1, 0)))
        { }

        #region Implementation of ICollection

        /// <summary>
        /// Gets or sets the capacity of the scan vector list.
        /// </summary>
        /// <value>The capacity of the scan vector list, which is the number
        /// of elements the underlying buffer can store before it has to grow.</value>
        /// <returns>the maximum internal capacity.</returns>
        public int Capacity
        {
            get => scanVectors.Capacity;
            set => scanVectors.Capacity = value;
        }

        /// <summary>
        /// Copies the elements of the ICollection to an Array, starting at
        /// a particular Array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination
        /// of the elements copied from ICollection.
        /// The Array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        /// <exception cref="ArgumentNullException">array is a null reference.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">index is less than
        /// zero.</exception>
        /// <exception cref="ArgumentException"> index plus the number elements
        /// in the ICollection is greater than the available space from
        /// index to the end of the destination array.</exception>
        public void CopyTo(Array array, int index) => ((ICollection)scanVectors).CopyTo(array, index);

        /// <summary>
        /// Gets the number of elements actually contained in the ICollection.
        /// </summary>
        /// <value>The number of elements actually contained in the ICollection.</value>
        public int Count => scanVectors.Count;

        /// <summary>
        /// Gets a value indicating whether access to the ICollection is
        /// synchronized.
        /// </summary>
        /// <value><b>true</b> if access to the ICollection is synchronized;
        /// otherwise, <b>false</b>.</value>
        public bool IsSynchronized => ((ICollection)scanVectors).IsSynchronized;

        /// <summary>
        /// Gets an object that can be used to synchronize access to the ICollection.
        /// </summary>
        /// <value>An object that can be used to synchronize access to the ICollection.
        /// </value>
        public object SyncRoot => ((ICollection)scanVectors).SyncRoot;
        #endregion

        #region Implementation of IList
        /// <summary>
        /// Adds an <see cref="ScanVector"/> to the end of the ScanVectorList.
        /// </summary>
        /// <param name="item">The <see cref="ScanVector"/> to be added
        /// to the end of the ScanVectorList.</param>
        public void Add(ScanVector item)
        {
            // Every mutation bumps version so open CloneableEnumerator instances fail fast on
            // their next MoveNext.
            scanVectors.Add(item);
            version++;
        }

        /// <summary>
        /// Removes all elements from the ScanVectorList.
        /// </summary>
        public void Clear()
        {
            scanVectors.Clear();
            version++;
        }

        /// <summary>
        /// Determines whether an <see cref="ScanVector"/> is in the
        /// ScanVectorList.
        /// </summary>
        /// <param name="item">The <see cref="ScanVector"/>
        /// to locate in the ScanVectorList. item can be a null reference.</param>
        /// <returns><see langword="true" /> if item is found in the
        /// ScanVectorList; otherwise, <see langword="false" />.</returns>
        public bool Contains(ScanVector item) => scanVectors.Contains(item);

        /// <summary>
        /// Copies the scan vector list or a range of the ScanVectorList to an
        /// array of <see cref="ScanVector"/>, starting at a particular array
        /// index.
        /// </summary>
        /// <param name="array">The one-dimensional array of
        /// <see cref="ScanVector"/> that is the destination of the
        /// <see cref="ScanVector"/> instances copied from the ScanVectorList.
        /// The array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which
        /// copying begins.</param>
        /// <exception cref="ArgumentNullException">array is a
        /// null reference.</exception>
        /// <exception cref="ArgumentOutOfRangeException">arrayIndex is less
        /// than zero.</exception>
        /// <exception cref="ArgumentException"> arrayIndex plus the number
        /// elements in the ScanVectorList is greater than the available space
        /// from arrayIndex to the end of the destination array.</exception>
        public void CopyTo(ScanVector[] array, int arrayIndex)
            => scanVectors.CopyTo(array, arrayIndex);

        /// <summary>
        /// Gets a value indicating whether the ScanVectorList is read-only.
        /// </summary>
        /// <value><see langword="true" /> if the ScanVectorList is read-only; otherwise,
        /// <see langword="false" />.</value>
        public bool IsReadOnly => ((IList<ScanVector>)scanVectors).IsReadOnly;

        /// <summary>
        /// Removes the first occurrence of a specific <see cref="ScanVector"/>
        /// from the ScanVectorList.
        /// </summary>
        /// <param name="item">The <see cref="ScanVector"/> to remove from the
        /// ScanVectorList.</param>
        /// <returns><see langword="true" /> if item is successfully removed;
        /// otherwise, <see langword="false" />.  This method also returns
        /// <see langword="false" /> if item was not found in the
        /// ScanVectorList.</returns>
        public bool Remove(ScanVector item)
        {
            var removed = scanVectors.Remove(item);
            // Only an actual removal counts as a change; removing a missing item keeps enumerators
            // valid.
            if (removed)
                version++;
            return removed;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the ScanVectorList.
        /// </summary>
        /// <returns>An enumerator for the entire
        /// ScanVectorList.</returns>
        public IEnumerator GetEnumerator() => scanVectors.GetEnumerator();

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collections.Generic.IEnumerator&lt;ScanVector&gt;
        /// that can be used to iterate through the collection.</returns>
        IEnumerator<ScanVector> IEnumerable<ScanVector>.GetEnumerator() => new CloneableEnumerator(this);

        /// <summary>
        /// Determines the index of a specific item in the ScanVectorList.
        /// </summary>
        /// <param name="item">The <see cref="ScanVector"/> to locate in the
        /// ScanVectorList.</param>
        /// <returns>The index of item if it is found; otherwise, -1.
        /// </returns>
        public int IndexOf(ScanVector item) => scanVectors.IndexOf(item);

        /// <summary>
        /// Inserts an <see cref="ScanVector"/> into the ScanVectorList at the
        /// specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should
        /// be inserted.</param>
        /// <param name="item">The <see cref="ScanVector"/> to insert
        /// into the ScanVectorList.</param>
        /// <exception cref="ArgumentOutOfRangeException">index is not
        /// a valid index in the ScanVectorList.</exception>
        public void Insert(int index, ScanVector item)
        {
            scanVectors.Insert(index, item);
            version++;
        }

        /// <summary>
        /// Removes the element at the specified index of the
        /// ScanVectorList.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.
        /// </param>
        /// <exception cref="ArgumentOutOfRangeException">index is not
        /// a valid index in the ScanVectorList.
        /// </exception>
        public void RemoveAt(int index)
        {
            scanVectors.RemoveAt(index);
            version++;
        }

        /// <summary>
        /// Gets or sets the element <see cref="ScanVector"/> from the
        /// ScanVectorList at the specified index.
        /// </summary>
        /// <value>The element <see cref="ScanVector"/> from the
        /// ScanVectorList at the specified index.</value>
        /// <param name="index">The zero-based index of the element to
        /// get or set.</param>
        /// <returns>The element <see cref="ScanVector"/> from the
        /// ScanVectorList at the specified index.</returns>
        public ScanVector this[int index]
        {
            get => scanVectors[index];
            set
            {
                scanVectors[index] = value;
                // Replacing an element counts as a change, even if the same vector is stored
                // again.
                version++;
            }
        }

        /// <summary>
        /// Gets the bounding box defined by the outer bounds of the scan lines.
        /// </summary>
        /// <returns>the bounding box as a rectangle.</returns>
        public ScanBoundingBox ScanBoundingBox
        {
            get
            {
                if (scanBoundingBox == null || scanBoundingBoxVersion != version)
                {
                    // Min and Max throw InvalidOperationException on an empty list, so the box is
                    // only defined for at least one vector.
                    var minX = scanVectors.Min(v => v.StartX);
                    // End is start plus pixels times step, e.g. StartX 10, 5 pixels, StepX 2 gives
                    // 20. A negative step makes end less than start and the extent is not
                    // mirrored.
                    var maxX = scanVectors.Max(v => v.StartX + v.NumberOfPixels * v.StepX);
                    var minY = scanVectors.Min(v => v.StartY);
                    var maxY = scanVectors.Max(v => v.StartY + v.NumberOfPixels * v.StepY);
                    scanBoundingBox = new ScanBoundingBox(minX, minY, maxX - minX, maxY - minY);
                    scanBoundingBoxVersion = version;
                }
                return scanBoundingBox;
            }
        }

        /// <summary>
        /// Sum of NumberOfPixels over all vectors; 0 for an empty list.
        /// </summary>
        public int TotalPixels => scanVectors.Sum(v => v.NumberOfPixels);

        #endregion

        /// <summary>
        /// Enumerator with support for <see cref="ICloneable"/>
        /// </summary>
        internal struct CloneableEnumerator : IEnumerator<ScanVector>, ICloneable
        {
            /// <summary>
            /// A struct, so copies made by assignment or boxing advance independently; Clone gives
            /// the same through ICloneable.
            /// </summary>
            private ScanVector currentScanVector;
            private int index;
            private readonly ScanVectorList scanVectorList;
            private int version;

            internal CloneableEnumerator(ScanVectorList scanVectorList)
            {
                // Index 0 means "before first"; Count + 1 means "past end". Both make the
                // non-generic Current throw.
                currentScanVector = null;
                index = 0;
                this.scanVectorList = scanVectorList;
                version = scanVectorList.version;
            }

            // the rare path keeps MoveNext() small and inlineable
            private bool MoveNextRare()
            {
                if (version != scanVectorList.version)
                    ThrowScanVectorListChanged();
                // Parks the index past the end so further MoveNext calls keep returning false
                // until Reset.
                index = scanVectorList.scanVectors.Count + 1;
                currentScanVector = null;
                return false;
            }

            private static void ThrowScanVectorListChanged()
                => throw new InvalidOperationException("The scan vector list has changed.");

            /// <summary>
            /// Keeps position and the captured version, so the clone still fails if the list
            /// changed since the original was created.
            /// </summary>
            public object Clone() => new CloneableEnumerator(scanVectorList)
            {
                currentScanVector = Current,
                index = index,
                version = version
            };

            public void Dispose()
            {
            }

            object IEnumerator.Current
            {
                get
                {
                    // Only the non-generic Current guards position; the generic Current returns
                    // null instead of throwing.
                    if (index == 0 || index == scanVectorList.scanVectors.Count + 1)
                        throw new InvalidOperationException(
                            "The current scan vector has not yet been set.");
                    return Current;
                }
            }

            public bool MoveNext()
            {
                var localList = scanVectorList;

                // The version check comes first, so a changed list is reported even when the index
                // is still in range.
                if (version == localList.version &&
                    index < localList.scanVectors.Count)
                {
                    currentScanVector = localList.scanVectors[index];
                    index++;
                    return true;
                }

                return MoveNextRare();
            }

            public void Reset()
            {
                // Reset on a changed list throws rather than restarting over different contents.
                if (version != scanVectorList.version)
                    ThrowScanVectorListChanged();

                index = 0;
                currentScanVector = null;
            }

            public ScanVector Current => currentScanVector;
        }
    }
}
