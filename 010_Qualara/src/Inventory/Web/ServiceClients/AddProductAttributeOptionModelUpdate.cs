/*
 * Adds an option to a product attribute, as an update contract for ProductAttributeUpdateModel.
 * Kind and Order are required, while the decimal, int and string values and the enabled flag are
 * each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductAttributeOptionModelUpdate : IModelUpdateContract<ProductAttributeUpdateModel>
{
    public Optional<decimal> DecimalValue { get; set; }
    public Optional<int> IntValue { get; set; }
    public Optional<bool> IsEnabled { get; set; }
    public required ProductAttributeOptionKind Kind { get; set; }
    public required int Order { get; set; }
    public Optional<string> StringValue { get; set; }
}
