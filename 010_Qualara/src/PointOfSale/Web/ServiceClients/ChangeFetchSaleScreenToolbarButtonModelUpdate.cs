/*
 * Update for a fetch button in the sale screen toolbar layout. GlobalId is the one required
 * member, and every other field is an Optional.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeFetchSaleScreenToolbarButtonModelUpdate : IModelUpdateContract<SaleScreenToolbarLayout>
{
    public Optional<int?> BackgroundColor { get; set; }

    public Optional<string?> CustomCaption { get; set; }
    /// <summary>
    /// Unlike the nullable color, icon and width fields, this holds a non-nullable int, so a
    /// supplied position cannot be null.
    /// </summary>
    public Optional<int> FetchPosition { get; set; }

    public required Guid GlobalId { get; set; }
    public Optional<int?> IconMediaItemId { get; set; }
    public Optional<int?> TextColor { get; set; }
    public Optional<string?> Tooltip { get; set; }
    public Optional<int?> WidthPercent { get; set; }
}
