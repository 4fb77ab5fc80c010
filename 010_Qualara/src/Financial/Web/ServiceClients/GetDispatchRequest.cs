/*
 * Request message holding one required integer Id; an object initializer that leaves it out does
 * not compile.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetDispatchRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
