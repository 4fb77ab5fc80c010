/*
 * Optional string preferences for a product attribute: default value, searchability, length bounds
 * and a regular-expression rule.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductAttributeStringPreferencesModelUpdate
    : IModelUpdateContract<ProductAttributeUpdateModel>
{
    public Optional<string> DefaultValue { get; set; }
    public Optional<bool> IsSearchable { get; set; }
    /// <summary>
    /// Both length bounds are int? inside Optional, so either can be carried as null.
    /// </summary>
    public Optional<int?> MaxLength { get; set; }
    public Optional<int?> MinLength { get; set; }
    public Optional<string> RegExValidationRule { get; set; }
}
