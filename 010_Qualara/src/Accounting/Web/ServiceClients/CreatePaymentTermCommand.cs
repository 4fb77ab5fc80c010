/*
 * Command with an int result that carries a display name, an identifier and model updates for
 * creating a payment term; both strings are required members.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreatePaymentTermCommand : ICommandWithResult<int>
{
    public CreatePaymentTermCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<PaymentTerm>>();
    }

    public required string DisplayName { get; set; }

    public required string Identifier { get; set; }

    public List<IModelUpdateContract<PaymentTerm>> ModelUpdates { get; set; }
}
