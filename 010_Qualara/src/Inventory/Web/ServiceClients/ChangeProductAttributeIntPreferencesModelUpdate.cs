/*
 * Integer counterpart of the decimal preferences update: an optional default, maximum and minimum,
 * each nullable inside Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductAttributeIntPreferencesModelUpdate
    : IModelUpdateContract<ProductAttributeUpdateModel>
{
    public Optional<int?> DefaultValue { get; set; }
    public Optional<int?> MaxValue { get; set; }
    public Optional<int?> MinValue { get; set; }
}
