/*
 * Dispatch update whose only field, the currency, is required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeDispatchCurrencyModelUpdate : IModelUpdateContract<Dispatch>
{
    public required CurrencyInfo Currency { get; set; }
}
