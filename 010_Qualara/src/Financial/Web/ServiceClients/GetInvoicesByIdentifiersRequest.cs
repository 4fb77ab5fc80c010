/*
 * Bulk lookup that takes a required list of string identifiers and a required InvoiceProperties
 * value.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoicesByIdentifiersRequest : IRequest
    {
        public required IList<string> Identifiers { get; set; }

        /// <summary>
        /// Required here, while the single-invoice lookups take it as Optional.
        /// </summary>
        public required InvoiceProperties PropertiesToLoad { get; set; }
    }
}
