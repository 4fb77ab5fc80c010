/*
 * Scope flags: Invoice | Settlement gives 3, and None is 0.
 */
using System;

namespace Qualara.PointOfSale.Web.ServiceClients
{
	[Flags]
	public enum RecalculateStockConsumptionOperationScopeOption
	{
		None = 0,
		Invoice = 1,
		Settlement = 2
	}
}
