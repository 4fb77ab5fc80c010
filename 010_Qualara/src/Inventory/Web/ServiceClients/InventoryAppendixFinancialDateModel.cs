using System;

namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// Contains an inventory list's financial date.
	/// </summary>
	public class InventoryAppendixFinancialDateModel
	{
		/// <summary>
		/// The appendix' ID.
		/// </summary>
		public int AppendixId { get; set; }

		/// <summary>
		/// The inventory appendix kind.
		/// </summary>
		public InventoryAppendixKind Kind { get; set; }

		/// <summary>
		/// The financial date.
		/// </summary>
        public System.DateTimeOffset FinancialDate { get; set; }
	}
}
