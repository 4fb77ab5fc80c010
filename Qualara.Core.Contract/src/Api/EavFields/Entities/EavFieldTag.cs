using System;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

public class EavFieldTag : IDomainEntity
{
    public int Id { get; init; }
    /// <summary>
    /// Unique identification for a unit
    /// </summary>
    /// <remarks>(Only for seeding)</remarks>
    public required Guid Uuid { get; set; }
    public required string DisplayName { get; set; }
}
