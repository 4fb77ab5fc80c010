/*
 * Describes a selection of integer ids by a kind plus optional include and exclude lists, where a
 * null Optional means that list was not supplied.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

[PublicModel(ApiClient = ApiClient.TypeScript)]
public class SelectedIds
{
    public SelectedIdsKind Kind { get; init; }

    public Optional<IReadOnlyList<int>> IncludeIds { get; init; }

    public Optional<IReadOnlyList<int>> ExcludeIds { get; init; }
}
