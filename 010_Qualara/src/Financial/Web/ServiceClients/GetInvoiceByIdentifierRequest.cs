/*
 * Request that looks up by a required string identifier, with Optional InvoiceProperties for the
 * properties to load.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceByIdentifierRequest : IRequest
    {
        public required string InvoiceIdentifier { get; set; }

        /// <summary>
        /// Optional here, while the bulk lookups by identifiers or ids make PropertiesToLoad
        /// required.
        /// </summary>
        public Optional<InvoiceProperties> PropertiesToLoad { get; set; }
    }
}
