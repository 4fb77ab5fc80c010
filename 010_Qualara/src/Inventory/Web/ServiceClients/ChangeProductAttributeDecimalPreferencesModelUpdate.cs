/*
 * Optional decimal default, maximum and minimum for a product attribute; each is nullable inside
 * Optional, so each can be carried as null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductAttributeDecimalPreferencesModelUpdate
    : IModelUpdateContract<ProductAttributeUpdateModel>
{
    public Optional<decimal?> DefaultValue { get; set; }
    public Optional<decimal?> MaxValue { get; set; }
    public Optional<decimal?> MinValue { get; set; }
}
