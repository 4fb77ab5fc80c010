/*
 * Update for a grid button that sets the sales price from the cost price. Row and Column are
 * required, and every other member is an Optional.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeSetCostPriceAsSalesPriceSaleScreenButtonModelUpdate : IModelUpdateContract<SaleScreenButtonLayout>
{
    /// <summary>
    /// This is a decimal, so a fractional percent such as 2.5 fits. AskAdditionalValueInPercent is
    /// a separate Optional flag.
    /// </summary>
    public Optional<decimal> AdditionalValueInPercent { get; set; }

    public Optional<bool> AskAdditionalValueInPercent { get; set; }
    public Optional<string?> Caption { get; set; }
    public Optional<int> Color { get; set; }
    public required int Column { get; set; }
    public Optional<int> ColumnSpan { get; set; }
    public required int Row { get; set; }

    public Optional<int> RowSpan { get; set; }
    /// <summary>
    /// The operation scope is Optional and non-nullable, so a supplied scope cannot be null.
    /// </summary>
    public Optional<SaleScreenOperationScope> Scope { get; set; }
    public Optional<int> TextColor { get; set; }
}
