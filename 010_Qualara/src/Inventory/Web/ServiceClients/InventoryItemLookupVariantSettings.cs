/*
 * Controls how variants take part in an item lookup, with an include kind and an Optional
 * enabled-state filter.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemLookupVariantSettings
    {
        public InventoryItemLookupVariantsIncludeKind IncludeKind { get; set; }
        public Optional<BoolFilterOptions> IsEnabledOptions { get; set; }
    }
}
