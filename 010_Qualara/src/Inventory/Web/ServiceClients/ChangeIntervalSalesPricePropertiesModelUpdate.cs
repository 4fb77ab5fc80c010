/*
 * Optional changes to the properties of an interval sales price type; no member is required,
 * including any target id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeIntervalSalesPricePropertiesModelUpdate
    : IModelUpdateContract<SalesPriceType>
{
    public Optional<bool> ApplyAsDiscount { get; set; }
    public Optional<IntervalSalesPriceTypePriorityKind> IntervalPriorityKind { get; set; }
    public Optional<IntervalSalesPriceTypeScopeKind> ScopeKind { get; set; }
    /// <summary>
    /// Nullable enum inside Optional, so null can be carried as a value.
    /// </summary>
    public Optional<SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }
}
