using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Describes category changes as a delta; a side with no value means nothing changes on that side.
/// </summary>
public class IncomingEmailCategoryIdsChangeSet
{
    /// <summary>
    /// The list of identifiers to add.
    /// Make sure <see cref="Optional{T}.HasValue"/> is true before using.
    /// </summary>
    public Optional<IList<int>> IdsToAdd { get; set; }

    /// <summary>
    /// The list of identifiers to remove.
    /// Make sure <see cref="Optional{T}.HasValue"/> is true before using.
    /// </summary>
    public Optional<IList<int>> IdsToRemove { get; set; }
}
