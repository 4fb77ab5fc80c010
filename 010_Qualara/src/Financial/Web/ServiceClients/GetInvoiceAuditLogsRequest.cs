/*
 * Paged audit log query that implements IGetEntryPageRequestBase. It requires Count, Offset and
 * HostEntityId.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceAuditLogsRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// Range of nullable DateTimeOffset, wrapped in Optional, so it can be left unset or left
        /// open at either end.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> At { get; set; }

        public required int Count { get; set; }

        public required int HostEntityId { get; set; }

        /// <summary>
        /// Nullable bool: true, false or null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }
    }
}
