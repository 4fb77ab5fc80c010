/*
 * Update for a park button in the sale screen toolbar. GlobalId is required, and the other fields,
 * shared with the other toolbar button updates, are Optional.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeParkSaleScreenToolbarButtonModelUpdate : IModelUpdateContract<SaleScreenToolbarLayout>
{
    public Optional<int?> BackgroundColor { get; set; }

    public Optional<string?> CustomCaption { get; set; }

    public required Guid GlobalId { get; set; }
    public Optional<int?> IconMediaItemId { get; set; }
    /// <summary>
    /// This holds a non-nullable int, unlike the nullable color, icon and width fields, so a
    /// supplied position cannot be null.
    /// </summary>
    public Optional<int> ParkPosition { get; set; }
    public Optional<int?> TextColor { get; set; }
    public Optional<string?> Tooltip { get; set; }
    public Optional<int?> WidthPercent { get; set; }
}
