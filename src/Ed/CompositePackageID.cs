#region Usings


#endregion

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    /// <summary>
    /// Provides static methods to translate to/from a composite packageID value
    /// in the '[PackageID]:[DetectorSerialNo]' format.
    /// </summary>
    public static class CompositePackageID
    {
        /// <summary>
        /// Lengths at or above these limits are cut. For example "ABCDEFGHI" becomes "ABCDEFG" for
        /// the package ID.
        /// </summary>
        private const int MaxPackageIdlength = 7;
        private const int MaxSerialNoLength = 8;

        /// <summary>
        /// Returns the packageID from a composite value.
        /// If the composite value is null or empty, string.Empty is returned.
        /// If the composite value has no [packageID]:[detectorSerialNo] format, compositeId is returned.
        /// Otherwise the [packageID] component of the composite is returned.
        /// </summary>
        /// <param name="compositeId">Composite string (a packageID, or '[packageID]:[detectorSerialNo]')</param>
        public static string PackageId( string compositeId )
        {
            if( string.IsNullOrEmpty( compositeId ) )
            {
                return string.Empty;
            }

            // Only outer quotes are removed, then all spaces, so " "AB 12:XY"" gives "AB12:XY".
            compositeId = compositeId.Trim( '\"' );
            compositeId = compositeId.Replace( " ", string.Empty );
            string[] ary = compositeId.Split( ':' );
            // Split always returns at least one element, so this branch never runs; an input with
            // no colon returns the whole string from element 0.
            if( ary.Length == 0 )
            {
                return compositeId;
            }
            return ary[ 0 ].Trim();
        }

        /// <summary>
        /// Returns the detector serial number from a composite ID, or an empty string if no detector serial number
        /// was specified.
        /// </summary>
        /// <param name="compositeId">Composite string (a packageID, or '[packageID]:[detectorSerialNo]')</param>
        public static string DetectorSerialNo( string compositeId )
        {
            if( string.IsNullOrEmpty( compositeId ) )
            {
                return string.Empty;
            }

            compositeId = compositeId.Trim( '\"' );
            compositeId = compositeId.Replace( " ", string.Empty );
            string[] ary = compositeId.Split( ':' );
            // Parts after the second colon are ignored; "A:B:C" gives "B".
            if( ary.Length <= 1 )
            {
                return string.Empty;
            }
            return ary[ 1 ].Trim();
        }

        /// <summary>
        /// Returns a '[packageID]:[detectorSerialNo]' string.
        /// Quotes, spaces and colons are removed from both parts, and each part is truncated
        /// to its maximum length.
        /// </summary>
        /// <param name="packageID">Hardware packageId to use</param>
        /// <param name="serialNo">Hardware detector serial no</param>
        public static string CompositeID( string packageID, string serialNo )
        {
            // Unlike the parsing methods, null input here throws NullReferenceException.
            packageID = packageID.Trim( '\"' );
            packageID = packageID.Replace( " ", string.Empty );
            // Colons are removed so the result splits back into exactly these two parts.
            packageID = packageID.Replace( ":", string.Empty );
            packageID = packageID.Length >= MaxPackageIdlength ? packageID.Substring( 0, MaxPackageIdlength ) : packageID;

            serialNo = serialNo.Trim( '\"' );
            serialNo = serialNo.Replace( " ", string.Empty );
            serialNo = serialNo.Replace( ":", string.Empty );
            serialNo = serialNo.Length >= MaxSerialNoLength ? serialNo.Substring( 0, MaxSerialNoLength ) : serialNo;

            // An empty serial still gives a trailing colon, for example "PKG:", which
            // DetectorSerialNo reads as empty.
            return packageID + ":" + serialNo;
        }
    }
}
