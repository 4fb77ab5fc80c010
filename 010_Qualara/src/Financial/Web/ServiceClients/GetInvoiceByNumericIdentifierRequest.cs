/*
 * Request holding one required integer InvoiceNumericIdentifier, which must be set at
 * construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceByNumericIdentifierRequest : IRequest
    {
        public required int InvoiceNumericIdentifier { get; set; }
    }
}
