/*
 * Model update setting catalog items, as integer-string pairs, on the named EAV field.
 */
using System.Collections.Generic;

namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class SetCatalogMultipleEavValueModelUpdate : SetEavValueModelUpdateBase, ISetCatalogMultipleEavValueModelUpdate
{
    public required List<KeyValuePair<int, string>> Items { get; set; }
}
