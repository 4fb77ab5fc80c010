/*
 * Adds one catalog item id, as a settable int, to the base update that names the field.
 */
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

/// <summary>Sets a single-select catalog-value.</summary>
[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetEavCatalogSingleValueModelUpdate : ISetEavValueModelUpdate
{
    int CatalogSingleValueId { get; set; }
}
