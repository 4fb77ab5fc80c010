/*
 * Matches an optional list of entity ids, with a flag to also match null values.
 */
namespace Qualara.Core.Contract.Api;

using global::System.Collections.Generic;
using Attributes;

[PublicModel]
public class NullableEntityIdsFilter
{
	public bool IncludeNull { get; init; }
	public Optional<IList<int>> EntityIds { get; init; }
}
