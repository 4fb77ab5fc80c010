/*
 * Domain entity holding an integer version next to its integer identifier.
 */
using Qualara.Core.Contract;

namespace Qualara.Core.Data
{
    public class DatabaseVersion : IDomainEntity
    {
        public int Id { get; set; }
        public int Version { get; set; }
    }

}
