/*
 * Maps a month number to its localized name from CoreResources.
 */
using System;

namespace Qualara.Core.Localization
{
    public static class MonthLocalization
    {
        /// <summary>
        /// The numbering is 1-based: 1 returns January and 12 returns December.
        /// </summary>
        public static string GetName(int month)
        {
            switch (month)
            {
                case 1:
                    return CoreResources.January;
                case 2:
                    return CoreResources.February;
                case 3:
                    return CoreResources.March;
                case 4:
                    return CoreResources.April;
                case 5:
                    return CoreResources.May;
                case 6:
                    return CoreResources.June;
                case 7:
                    return CoreResources.July;
                case 8:
                    return CoreResources.August;
                case 9:
                    return CoreResources.September;
                case 10:
                    return CoreResources.October;
                case 11:
                    return CoreResources.November;
                case 12:
                    return CoreResources.December;
                default:
                    // Any value outside 1 to 12, including 0 and negative numbers, throws. The
                    // exception carries no parameter name or message.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
