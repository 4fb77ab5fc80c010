/*
 * Command that seeds a fake Billwerk setup. It takes three required read-only lists of customer,
 * plan and subscription DTOs. Each list must be set, but the code lets any of them be empty.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class SetupFakeBillwerkCommand : ICommand
{
    public required IReadOnlyList<BillwerkCustomerDto> Customers { get; set; }

    public required IReadOnlyList<BillwerkPlanDto> Plans { get; set; }

    public required IReadOnlyList<BillwerkSubscriptionDto> Subscriptions { get; set; }
}
