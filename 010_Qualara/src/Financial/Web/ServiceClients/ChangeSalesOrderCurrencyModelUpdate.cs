/*
 * Changes a sales order's currency; Currency is required in every initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeSalesOrderCurrencyModelUpdate : IModelUpdateContract<SalesOrder>
{
    public required CurrencyInfo Currency { get; set; }
}
