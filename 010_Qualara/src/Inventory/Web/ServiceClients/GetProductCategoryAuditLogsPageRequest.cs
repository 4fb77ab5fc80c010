using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Audit log entries of one product category, read a page at a time by Offset and Count.
    /// </summary>
    public class GetProductCategoryAuditLogsPageRequest: IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// Time at which proceeding audit log should be loaded. If not specified, the current time is used.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> At { get; set; }

        /// <summary>
        /// Specifies the maximal number of returned product instructions. Useful if a client needs to load a lot of items (such as 1000 e.g.). In this case, client has to call the method several times (with incremented offset).
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        /// ID of a product categories the log relates to.
        /// </summary>
        public required int HostEntityId { get; set; }

        /// <summary>
        /// If true, the result specifies overall number of entries. If false, the overall number of entries is not resolved.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        /// <summary>
        /// Specifies the progress of the load operation. If client needs to read several pages in sequence, it should uses overallEntriesCount field of the last received page.
        /// </summary>
        public required int Offset { get; set; }
    }
}
