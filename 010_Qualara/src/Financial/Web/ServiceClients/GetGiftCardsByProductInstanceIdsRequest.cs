/*
 * Request that carries a required IList of product instance ids, which must be set at
 * construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetGiftCardsByProductInstanceIdsRequest : IRequest
    {
        public required IList<int> ProductInstanceIds { get; set; }
    }
}
