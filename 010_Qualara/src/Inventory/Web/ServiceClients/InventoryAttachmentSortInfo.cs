using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents an information about inventory attachment sorting.
    /// </summary>
    public class InventoryAttachmentSortInfo
    {
        /// <summary>
        /// Required, so a sort item cannot be created without a property.
        /// </summary>
        public required InventoryAttachmentSortProperty Property { get; set; }

        /// <summary>
        /// Required; the direction in which Property is sorted.
        /// </summary>
        public required Qualara.Core.Contract.Api.SortDirection SortDirection { get; set; }
    }
}
