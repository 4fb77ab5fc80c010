/*
 * Request for one actor address type by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorAddressTypeRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
