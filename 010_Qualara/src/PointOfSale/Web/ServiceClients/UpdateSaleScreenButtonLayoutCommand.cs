/*
 * These types change a sale screen's button layout. The command carries entity and organizational
 * unit ids plus a list of model updates, and UpdateSaleScreenButtonModelUpdate is one such update
 * for the layout model.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class UpdateSaleScreenButtonLayoutCommand : ICommand
{
    public required int EntityId { get; set; }
    public required IList<IModelUpdateContract<SaleScreenButtonLayout>> ModelUpdates { get; set; }
    public required int OrganizationalUnitId { get; set; }
}

/// <summary>
/// Only Column and Row are required. Caption, colors and spans are Optional and may be left out of
/// the initializer.
/// </summary>
public class UpdateSaleScreenButtonModelUpdate : IModelUpdateContract<SaleScreenButtonLayout>
{
    public Optional<string> Caption { get; set; }
    public Optional<int> Color { get; set; }
    public required int Column { get; set; }
    public Optional<int> ColumnSpan { get; set; }
    public required int Row { get; set; }
    public Optional<int> RowSpan { get; set; }
    public Optional<int> TextColor { get; set; }
}
