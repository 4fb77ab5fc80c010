/*
 * Holds the stock-wide settings: global draft and appendix number series, shadow inventory tenant
 * and suppliers, and per-OU settings.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
	[System.Diagnostics.DebuggerDisplay("StockSetup Id={Id}")]
	public class StockSetup
	{
		public InventoryNumberSeries GlobalAppendixNumberSeries { get; set; }

		public InventoryNumberSeries GlobalDraftNumberSeries { get; set; }

		public int Id { get; set; }

		public string ShadowInventoryTenant { get; set; }

		public IList<ShadowInventorySupplier> ShadowSuppliers { get; set; }

		public IList<StockOuSetting> StockOuSettings { get; set; }

		/// <summary>
		/// Both lists start empty, so a new instance reads as empty lists rather than null.
		/// </summary>
		public StockSetup()
		{
			ShadowSuppliers = new List<ShadowInventorySupplier>();
			StockOuSettings = new List<StockOuSetting>();
		}
	}
}
