/*
 * Update of a Billwerk plan picked by its required Guid, with an Optional Name.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class UpdateBillwerkPlanCommand : ICommand
{
    public Optional<string> Name { get; set; }

    public required Guid UniqueId { get; set; }
}
