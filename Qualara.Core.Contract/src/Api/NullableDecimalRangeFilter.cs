/*
 * Adds a null-handling filter kind to an optional decimal range and zero-exclusion flag.
 */
namespace Qualara.Core.Contract.Api;

using Attributes;

[PublicModel]
public record NullableDecimalRangeFilter(
	NullableRangeFilterKind FilterKind,
	Optional<Range<decimal?>> Range,
	Optional<bool> ExcludeZero
);
