/*
 * IRequest type carrying one user id, which every initializer must set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetDebtorIdByUserIdRequest : IRequest
{
    public required int UserId { get; set; }
}
