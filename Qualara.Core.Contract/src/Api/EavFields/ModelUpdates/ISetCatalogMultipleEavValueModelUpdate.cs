/*
 * Adds a list of catalog items to the base update that names the field.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

/// <summary>
/// Sets a multi-select catalog-value.
/// </summary>
[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetCatalogMultipleEavValueModelUpdate : ISetEavValueModelUpdate
{
    /// <summary>
    /// Only a getter is declared, so through this interface the list can be edited but not
    /// replaced.
    /// </summary>
    List<KeyValuePair<int, string>> Items { get; }
}
