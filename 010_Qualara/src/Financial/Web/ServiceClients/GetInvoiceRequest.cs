/*
 * Request that fetches by a required integer Id, with Optional InvoiceProperties naming what to
 * load.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceRequest : IRequest
    {
        public required int Id { get; set; }

        /// <summary>
        /// Optional here, while the bulk id and identifier requests require it.
        /// </summary>
        public Optional<InvoiceProperties> PropertiesToLoad { get; set; }
    }
}
