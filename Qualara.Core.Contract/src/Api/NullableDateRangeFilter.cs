/*
 * Combines a null-handling filter kind with an optional date-and-time range.
 */
namespace Qualara.Core.Contract.Api;

using global::System;
using Qualara.Core.Contract.Api.Attributes;

[PublicModel]
public record NullableDateRangeFilter(
	NullableRangeFilterKind FilterKind,
	Optional<Range<DateTimeOffset?>> Range
);
