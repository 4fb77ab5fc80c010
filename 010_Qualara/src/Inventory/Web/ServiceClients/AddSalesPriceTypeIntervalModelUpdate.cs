/*
 * Adds a validity interval to a sales price type. To is required but nullable, so it must be set,
 * possibly to null.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddSalesPriceTypeIntervalModelUpdate : IModelUpdateContract<SalesPriceType>
{
    public required DateTimeOffset From { get; set; }
    public required DateTimeOffset? To { get; set; }
}
