/*
 * Search request for inventory items by text. Pattern and MaxOptions are required, and every other
 * filter (disabled, unavailable, shadow, sold instances, product kinds, unit and variants) is
 * Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class LookupInventoryItemsRequest : IRequest
    {
        public Optional<bool> IncludeDisabled { get; set; }
        public Optional<bool> IncludeNotAvailable { get; set; }
        public Optional<bool> IncludeProductInstances { get; set; }
        public Optional<bool> IncludeShadow { get; set; }
        public Optional<bool> IncludeSoldInstances { get; set; }
        /// <summary>
        /// MaxOptions is a plain int with no range check in this type.
        /// </summary>
        public required int MaxOptions { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required string Pattern { get; set; }
        public Optional<IList<ProductKind>> ProductKinds { get; set; }
        public Optional<InventoryItemLookupVariantSettings> VariantSettings { get; set; }
    }
}
