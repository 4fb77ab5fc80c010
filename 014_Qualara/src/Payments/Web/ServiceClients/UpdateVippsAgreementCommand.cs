/*
 * Update of a Vipps agreement picked by EntityId. It applies a required list of model update
 * contracts typed to VippsAgreement.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class UpdateVippsAgreementCommand : ICommand
{
    public required int EntityId { get; set; }

    public required IList<IModelUpdateContract<VippsAgreement>> ModelUpdates { get; set; }
}
