/*
 * Model update removing a sale screen toolbar button identified by Guid.
 */
using System;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RemoveSaleScreenToolbarButtonModelUpdate : IModelUpdateContract<SaleScreenToolbarLayout>, IModelUpdate
{
	public required Guid GlobalId { get; set; }
}
