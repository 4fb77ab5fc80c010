/*
 * Update for a payment button in the sale screen button grid. Row and Column are required ints,
 * and every other member, from spans and colors to payment behavior flags, is Optional.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangePaymentSaleScreenButtonModelUpdate : IModelUpdateContract<SaleScreenButtonLayout>
{
    public Optional<bool> AutomaticallyCompleteSale { get; set; }
    public Optional<string?> Caption { get; set; }
    /// <summary>
    /// Color and TextColor hold non-nullable ints here, unlike the toolbar button updates, where
    /// colors are int?.
    /// </summary>
    public Optional<int> Color { get; set; }
    public required int Column { get; set; }
    public Optional<int> ColumnSpan { get; set; }
    public Optional<bool> IsDirect { get; set; }
    public Optional<string?> PaymentOptionSystemName { get; set; }
    public required int Row { get; set; }
    public Optional<int> RowSpan { get; set; }
    public Optional<bool> ShowSaleCompletedScreen { get; set; }
    public Optional<int> TextColor { get; set; }
}
