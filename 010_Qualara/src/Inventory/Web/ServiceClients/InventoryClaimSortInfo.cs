using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents an information about sorting inventory claim.
    /// </summary>
    public class InventoryClaimSortInfo
    {
        /// <summary>
        /// Required, so a sort item cannot be created without a property.
        /// </summary>
        public required InventoryClaimSortProperty Property { get; set; }

        /// <summary>
        /// Required; the direction in which Property is sorted.
        /// </summary>
        public required Qualara.Core.Contract.Api.SortDirection SortDirection { get; set; }
    }
}
