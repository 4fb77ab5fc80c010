/*
 * Integer form of the nullable range filters: a filter kind, an optional range and optional zero
 * exclusion.
 */
namespace Qualara.Core.Contract.Api;

using Qualara.Core.Contract.Api.Attributes;

[PublicModel]
public record NullableIntegerRangeFilter(
	NullableRangeFilterKind FilterKind,
	Optional<Range<int?>> Range,
	Optional<bool> ExcludeZero
);
