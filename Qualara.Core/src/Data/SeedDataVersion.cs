/*
 * Domain entity pairing a name with a timestamp; the parameterless constructor allows building an
 * empty instance and filling it through the setters.
 */
using Qualara.Core.Contract;
using System;

namespace Qualara.Core.Data
{
    public class SeedDataVersion : IDomainEntity
    {
        public SeedDataVersion(string name, DateTimeOffset timestamp)
        {
            Name = name;
            Timestamp = timestamp;
        }

        public SeedDataVersion() { }

        public int Id { get; set; }
        public string Name { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
