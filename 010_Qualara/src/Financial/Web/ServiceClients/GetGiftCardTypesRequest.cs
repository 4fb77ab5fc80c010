/*
 * Memberless request implementing IRequest; no parameters travel with it.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetGiftCardTypesRequest : IRequest
    {
    }
}
