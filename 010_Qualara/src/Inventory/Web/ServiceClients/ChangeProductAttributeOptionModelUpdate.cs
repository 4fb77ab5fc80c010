/*
 * Change to one product attribute option, addressed by OptionId; Order is also required, so each
 * update states the option's position.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductAttributeOptionModelUpdate
    : IModelUpdateContract<ProductAttributeUpdateModel>
{
    /// <summary>
    /// Decimal, int and string value members sit side by side, each optional on its own.
    /// </summary>
    public Optional<decimal> DecimalValue { get; set; }
    public Optional<int> IntValue { get; set; }
    public Optional<bool> IsEnabled { get; set; }
    public required int OptionId { get; set; }
    public required int Order { get; set; }
    public Optional<string> StringValue { get; set; }
}
