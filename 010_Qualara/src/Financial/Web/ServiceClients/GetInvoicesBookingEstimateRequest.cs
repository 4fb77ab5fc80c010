/*
 * Request that carries a required InvoicesFilter and Optional SelectedIds.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoicesBookingEstimateRequest : IRequest
    {
        public required InvoicesFilter InvoicesFilter { get; set; }
        /// <summary>
        /// Wrapped in Optional, so it can be left out while InvoicesFilter must always be given.
        /// </summary>
        public Optional<SelectedIds> SelectedIds { get; set; }
    }
}
