/*
 * Update for a toolbar button tied to a product dashboard tab. GlobalId is required, and the other
 * members are Optional.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeProductDashboardTabSaleScreenToolbarButtonModelUpdate : IModelUpdateContract<SaleScreenToolbarLayout>
{
    public Optional<int?> BackgroundColor { get; set; }

    public Optional<string?> CustomCaption { get; set; }

    public required Guid GlobalId { get; set; }
    public Optional<int?> IconMediaItemId { get; set; }

    /// <summary>
    /// The tab is named by a nullable system name, the same way as in the grid button update.
    /// </summary>
    public Optional<string?> ProductDashboardTabSystemName { get; set; }
    public Optional<int?> TextColor { get; set; }
    public Optional<string?> Tooltip { get; set; }
    public Optional<int?> WidthPercent { get; set; }
}
