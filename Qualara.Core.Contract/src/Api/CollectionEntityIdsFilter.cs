/*
 * Carries an optional list of entity ids and a flag for including empty collections.
 */
namespace Qualara.Core.Contract.Api;

using global::System.Collections.Generic;
using Attributes;

[PublicModel]
public class CollectionEntityIdsFilter
{
    public bool IncludeEmpty { get; init; }
    public Optional<IList<int>> EntityIds { get; init; }
}
