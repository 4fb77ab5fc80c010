/*
 * Request that carries a required InvoicesFilter, which must be supplied in the object
 * initializer.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoicesCountRequest : IRequest
    {
        public required InvoicesFilter Filter { get; set; }
    }
}
