/*
 * Model update removing the sale screen button at one column and row of the layout.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RemoveSaleScreenButtonModelUpdate : IModelUpdateContract<SaleScreenButtonLayout>, IModelUpdate
{
	public required int Column { get; set; }
	public required int Row { get; set; }
}
