/*
 * Pairs a null-aware filter kind with an optional single entity id.
 */
namespace Qualara.Core.Contract.Api;

using Attributes;

[PublicModel]
public record NullableEntityIdFilter(
	NullableEntityIdFilterKind FilterKind,
	Optional<int> EntityId
);
