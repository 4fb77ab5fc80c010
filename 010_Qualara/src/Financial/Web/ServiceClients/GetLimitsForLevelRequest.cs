/*
 * Request that carries one required level id for listing limits.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetLimitsForLevelRequest : IRequest
{
    public required int LevelId { get; set; }
}
