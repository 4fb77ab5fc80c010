using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using System.Collections.Generic;

namespace Qualara.Core.Contract.BulkOperations.Models;

[PublicModel]
public class BulkOperationFilter<T>
    where T : class
{
    public BulkOperationFilterKind Kind { get; init; }
    /// <summary>
    /// Which of the two optionals is set depends on Kind.
    /// </summary>
    public Optional<T> EntitiesFilter { get; init; } // Optional depends on bulk operation type
    public Optional<IList<int>> EntityIds { get; init; } // Optional depends on bulk operation type
}
