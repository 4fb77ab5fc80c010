/*
 * Holds an empty protected Execute method and a Texts property marked for injection.
 */
using Qualara.PointOfSale.OfflinePos.Store.Localization;

using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public class _Imports
{
	protected void Execute()
	{
	}

	[Inject] Texts T { get; set; }
}
