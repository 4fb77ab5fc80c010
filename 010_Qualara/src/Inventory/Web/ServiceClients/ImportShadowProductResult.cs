namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// Contains data about a shadow product import.
	/// </summary>
	public class ImportShadowProductResult
	{
		/// <summary>
		/// The result code.
		/// </summary>
        public ImportShadowProductResultCode Code { get; set; }

		/// <summary>
		/// The imported product's ID.
		/// </summary>
		public int? ProductId { get; set; }
	}
}
