/*
 * IRequest type carrying a required list of debtor ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetUserIdsByDebtorsIdsRequest : IRequest
{
    public required IList<int> DebtorsIds { get; set; }
}
