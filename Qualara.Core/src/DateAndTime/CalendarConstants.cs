/*
 * Shared calendar bounds: month numbers 1 to 12, day numbers 1 to 31, and a lowest year of 1900.
 */
namespace Qualara.Core.DateAndTime
{
    public static class CalendarConstants
    {
        public static readonly int January = 1;
        public static readonly int December = 12;
        public static readonly int MinDay = 1;
        public static readonly int MaxDay = 31;
        public static readonly int MinYear = 1900;
    }
}
