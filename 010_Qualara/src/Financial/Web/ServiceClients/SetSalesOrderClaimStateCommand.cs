/*
 * Command that sets the State of the claim chosen by ClaimId. The required modifier forces callers
 * to assign both members in the initializer.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetSalesOrderClaimStateCommand : ICommand
{
    public required int ClaimId { get; set; }
    public required SalesOrderClaimState State { get; set; }
}
