/*
 * Change set for a catalog-single field. Either the catalog system name or the format may be null.
 */
namespace Qualara.Core.Contract.Api.EavFields.Api;

public class ChangeEavCatalogSingleFieldModelUpdate : IChangeEavCatalogSingleFieldModelUpdate
{
    public Optional<string>? CatalogSystemName { get; init; }
        
    public Optional<string>? Format { get; init; }
}
