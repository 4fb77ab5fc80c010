/*
 * Command carrying a required actor id and a required list of discount updates, with Unit as its
 * result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeCustomerDiscountsCommand : ICommandWithResult<Unit>
{
    public required int ActorId { get; set; }
    public required IList<IActorDiscountUpdate> Updates { get; set; }
}
