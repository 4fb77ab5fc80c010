/*
 * Fetches a single card issuer by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetCardIssuerRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
