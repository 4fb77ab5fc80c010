/*
 * Request that carries a required List of integer Ids, which the object initializer must supply.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetGiftCardsByIdsRequest : IRequest
    {
        public required List<int> Ids { get; set; }
    }
}
