/*
 * Describes a subscription by number, name and description, with an integer interval, several
 * boolean options and a last-updated time. It derives from no base entity.
 */
using System;

namespace Qualara.EconomicClient.Models
{
    public class EconomicSubscription
    {
        public int Number { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int Interval { get; set; }

        public bool IsCalendarBased { get; set; }

        public bool Collection { get; set; }

        public bool IncludeName { get; set; }

        public DateTimeOffset LastUpdated { get; set; }

        public bool IncludePeriod { get; set; }

        public bool IsBarred { get; set; }
    }
}
