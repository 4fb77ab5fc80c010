/*
 * Update for a grid button that opens a product dashboard tab. Row and Column are required ints,
 * and every other member is an Optional.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeProductDashboardTabSaleScreenButtonModelUpdate : IModelUpdateContract<SaleScreenButtonLayout>
{
    public Optional<string?> Caption { get; set; }
    public Optional<int> Color { get; set; }
    public required int Column { get; set; }
    public Optional<int> ColumnSpan { get; set; }
    /// <summary>
    /// The tab is named by a nullable system name, not by a numeric id, so a supplied value may be
    /// null.
    /// </summary>
    public Optional<string?> ProductDashboardTabSystemName { get; set; }
    public required int Row { get; set; }
    public Optional<int> RowSpan { get; set; }
    public Optional<int> TextColor { get; set; }
}
