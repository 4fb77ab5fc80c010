/*
 * Request that identifies one limit by its required integer Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetLimitRequest : IRequest
{
    public required int Id { get; set; }
}
