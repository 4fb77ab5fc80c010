/*
 * Update of a Vipps sales unit picked by EntityId. It applies a required list of model update
 * contracts typed to VippsSalesUnit.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class UpdateVippsSalesUnitCommand : ICommand
{
    public required int EntityId { get; set; }

    public required IList<IModelUpdateContract<VippsSalesUnit>> ModelUpdates { get; set; }
}
