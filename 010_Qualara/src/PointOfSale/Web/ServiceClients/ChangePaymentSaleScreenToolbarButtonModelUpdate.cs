/*
 * Update for a payment button in the sale screen toolbar layout. It has the same payment flags as
 * the grid payment button but is keyed by a required GlobalId instead of Row and Column.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangePaymentSaleScreenToolbarButtonModelUpdate : IModelUpdateContract<SaleScreenToolbarLayout>
{
    public Optional<bool> AutomaticallyCompleteSale { get; set; }
    /// <summary>
    /// The colors, icon and width are Optional int? values, so a supplied value may still be null.
    /// </summary>
    public Optional<int?> BackgroundColor { get; set; }

    public Optional<string?> CustomCaption { get; set; }

    public required Guid GlobalId { get; set; }
    public Optional<int?> IconMediaItemId { get; set; }

    public Optional<bool> IsDirect { get; set; }
    public Optional<string?> PaymentOptionSystemName { get; set; }
    public Optional<bool> ShowSaleCompletedScreen { get; set; }
    public Optional<int?> TextColor { get; set; }
    public Optional<string?> Tooltip { get; set; }
    public Optional<int?> WidthPercent { get; set; }
}
