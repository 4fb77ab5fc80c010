/*
 * Only ProductIdentifier is set, to 1. The rest take their values by position, up to
 * SourceIdentifier = 12, so inserting or reordering members renumbers every member after the
 * change.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InventoryClaimSortProperty
{
    ProductIdentifier = 1,
    ProductVariantDisplayName,
    ProductInstanceIdentifier,
    ProductInstanceSerialNumber,
    CreatedAt,
    OwnerDisplayName,
    ReasonText,
    SalesPrice,
    CostPrice,
    Quantity,
    SourceType,
    SourceIdentifier
}
