/*
 * Best-match lookup of an inventory item by a required pattern; every other member is optional,
 * covering inclusion flags, barcode lookup of products left out of search, an organizational unit,
 * product kinds and variant settings.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetBestInventoryItemMatchByPatternRequest : IRequest
{
    public Optional<bool> FindNotIncludedInSearchProductsByBarcodes { get; set; }
    public Optional<bool> IncludeDisabled { get; set; }

    public Optional<bool> IncludeNotAvailable { get; set; }

    public Optional<bool> IncludeProductInstances { get; set; }

    public Optional<bool> IncludeSoldInstances { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }

    public required string Pattern { get; set; }

    public Optional<IList<ProductKind>> ProductKinds { get; set; }

    public Optional<InventoryItemLookupVariantSettings> VariantSettings { get; set; }
}
