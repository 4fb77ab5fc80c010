/*
 * Holds an optional decimal range and an optional flag for excluding zero.
 */
namespace Qualara.Core.Contract.Api;

using Qualara.Core.Contract.Api.Attributes;

[PublicModel]
public record DecimalRangeFilter(
	Optional<Range<decimal?>> Range,
	Optional<bool> ExcludeZero
);
