/*
 * Revenue source flags: PosSale | Invoice gives 3, and None is 0.
 */
using System;

namespace Qualara.PointOfSale.Web.ServiceClients
{
	[Flags]
	public enum RevenueSources
	{
		None = 0,
		PosSale = 1,
		Invoice = 2
	}
}
