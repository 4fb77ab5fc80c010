/*
 * Returns the machine's current local time, with its UTC offset, through the ITimeService
 * abstraction.
 */
using System;
using Qualara.Core.Data;

namespace Qualara.Core.DateAndTime
{
    public class TimeService : ITimeService
    {
        public DateTimeOffset GetNow()
        {
            return DateTimeOffset.Now;
        }
    }
}
