/*
 * Abstract base for inheritance records: a domain entity tied to one organizational unit, with a
 * record kind and a last update time.
 */
using System;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Core.OrganizationalUnits.Inheritance
{
    public abstract class InheritanceRecordBase : IDomainEntity
    {
        public int Id { get; set; }
        /// <summary>
        /// The protected setter means only derived types can assign the owning unit.
        /// </summary>
        public int OrganizationalUnitId { get; protected set; }
        public InheritanceRecordKind RecordKind { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
    }
}
