/*
 * IRequest type holding a system name that every initializer must set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetLayoutBySystemNameRequest : IRequest
{
    public required string SystemName { get; set; }
}
