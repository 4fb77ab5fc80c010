using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Paged result with inventory attachments and an optional overall number of inventory attachments.
    /// </summary>
    public class InventoryAttachmentPagedResult : IPageResult<InventoryAttachment>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryAttachmentPagedResult"/> class.
        /// </summary>
        public InventoryAttachmentPagedResult()
        {
            // Starts empty so an empty page is an empty list; OverallEntryCount stays null unless
            // it was requested.
            Entries = [];
        }

        /// <summary>
        /// All fetched entries.
        /// </summary>
        public System.Collections.Generic.IList<InventoryAttachment> Entries { get; set; }

        /// <summary>
        /// The overall number of entries.
        /// </summary>
        public int? OverallEntryCount { get; set; }
    }
}
