/*
 * Bulk lookup that takes a required list of integer ids and a required InvoiceProperties value.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoicesByIdsRequest : IRequest
    {
        public required IList<int> Ids { get; set; }

        /// <summary>
        /// Must be set, unlike the Optional PropertiesToLoad of GetInvoiceRequest.
        /// </summary>
        public required InvoiceProperties PropertiesToLoad { get; set; }
    }
}
