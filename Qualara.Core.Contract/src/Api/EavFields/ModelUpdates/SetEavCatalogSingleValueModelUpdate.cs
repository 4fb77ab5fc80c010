/*
 * Model update setting one catalog item id on the named EAV field.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class SetEavCatalogSingleValueModelUpdate : SetEavValueModelUpdateBase, ISetEavCatalogSingleValueModelUpdate
{
    public int CatalogSingleValueId { get; set; }
}
