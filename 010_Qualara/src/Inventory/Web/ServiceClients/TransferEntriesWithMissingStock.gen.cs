using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// Ids and StockItems are parallel lists: index 0 of Ids belongs to index 0 of StockItems, so
	/// both must be kept the same length and order.
	/// </summary>
	public class TransferEntriesWithMissingStock
	{
		/// <summary>
		/// <para>The primary keys of the transfer entries which are associated with StockItems of StockTransferEntriesWithMissingStock.StockItems.</para> <para>Is always sorted in the same order as StockTransferEntriesWithMissingStock.StockItems.</para>
		/// </summary>
		public IList<int> Ids { get; set; }

		/// <summary>
		/// <para>The Qualara.Inventory.Core.StockItemAndOrganizationalUnit which were not available in the required amount.</para> <para>Is always sorted in the same order as StockTransferEntriesWithMissingStock.Ids.</para>
		/// </summary>
		public IList<TransferEntryDescriptor> StockItems { get; set; }

		/// <summary>
		/// Both lists start empty together, which keeps the parallel lists aligned from the start.
		/// </summary>
		public TransferEntriesWithMissingStock()
		{
			Ids = new List<int>();
			StockItems = new List<TransferEntryDescriptor>();
		}
	}

	public class TransferEntryDescriptor
	{
		/// <summary>
		/// <para>DisplayValue of Qualara.Inventory.Core.StockItemAndOrganizationalUnit.Product.DisplayName</para>
		/// </summary>
		public string DisplayValue { get; set; }

		/// <summary>
		/// Identifies the stock item on the source unit whose stock fell short.
		/// </summary>
		public StockItemAndOrganizationalUnit StockItemAndSourceOrganizationalUnit { get; set; }
	}
}
