namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a smallest possible search tag model.
	/// </summary>
	public class SearchTagInfo {
		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }
	}
}
