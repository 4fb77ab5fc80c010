/*
 * Paged query over invoice booking requisitions that implements IRequest and
 * IGetEntryPageRequestBase. Count and Offset are required, the filters are Optional, and it has no
 * SortInfo member. The States filter uses BackgroundWorkerRequisitionState from the core work
 * queue contract namespace.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoicesBookingRequisitionsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// Optional here, while GetInvoicesBookingStateRequest makes BulkGuid required.
        /// </summary>
        public Optional<Guid> BulkGuid { get; set; }

        public required int Count { get; set; }

        /// <summary>
        /// Nullable bool: true, false or null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public Optional<IList<SendBookedInvoiceMethod>> SendMethods { get; set; }

        /// <summary>
        /// A list of states, so several states can be given in one filter.
        /// </summary>
        public Optional<IList<BackgroundWorkerRequisitionState>> States { get; set; }
    }
}
