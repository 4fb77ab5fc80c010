/*
 * Rounds a parameter count up to the next value in a fixed ascending catalog; exact catalog values
 * and values above 10000 stay as they are.
 */
using System;

namespace Qualara.Core.Util
{
    public class QueryParametersLenghtUtil
    {
        /// <summary>
        /// Must stay sorted ascending, because Array.BinarySearch relies on that order.
        /// </summary>
        private static readonly int[] _fixedLengthCatalog = { 10, 30, 50, 100, 200, 250, 500, 1000, 2500, 5000, 7500, 10000 };

        public static int RoundUpToFixedLength(int valuesLength, int? maxLength = null)
        {
            // maxLength only decides whether rounding happens at all; the bucket chosen is not
            // capped by it, so 40 with maxLength 45 gives 50.
            if (maxLength.HasValue && valuesLength > maxLength)
            {
                return valuesLength;
            }

            var fixedLengthsLibraryIndex = Array.BinarySearch(_fixedLengthCatalog, valuesLength);
            if (fixedLengthsLibraryIndex >= 0)
            {
                return valuesLength;
            }

            // Get the index of the next larger number
            var nextIndex = ~fixedLengthsLibraryIndex;
            // The complement of a miss is the insertion point: 7 gives 10 and 31 gives 50, while
            // 12000 falls past the end and stays 12000.
            if (nextIndex < _fixedLengthCatalog.Length)
            {
                return _fixedLengthCatalog[nextIndex];
            }
            return valuesLength;
        }
    }
}
