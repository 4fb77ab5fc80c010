/*
 * Describes a string filter by its kind and an optional pattern that may be left out.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

[PublicModel]
public class StringFilter
{
    public StringFilterKind Kind { get; init; }

    public Optional<string> Pattern { get; init; }
}
