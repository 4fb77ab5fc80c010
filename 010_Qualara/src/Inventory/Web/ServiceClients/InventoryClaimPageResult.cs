using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Contains the result of a get inventory claim request.
    /// </summary>
    public class InventoryClaimPageResult : IPageResult<InventoryClaim>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryClaimPageResult"/> class.
        /// </summary>
        public InventoryClaimPageResult()
        {
            // Starts empty so an empty page is an empty list, not null.
            Entries = [];
        }

        /// <summary>
        /// All fetched entries.
        /// </summary>
        public System.Collections.Generic.IList<InventoryClaim> Entries { get; set; }

        /// <summary>
        /// The overall number of entries.
        /// </summary>
        public int? OverallEntryCount { get; set; }
    }
}
