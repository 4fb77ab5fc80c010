/*
 * Request holding one required integer ProductInstanceId, which must be set at construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetGiftCardByProductInstanceIdRequest : IRequest
    {
        public required int ProductInstanceId { get; set; }
    }
}
