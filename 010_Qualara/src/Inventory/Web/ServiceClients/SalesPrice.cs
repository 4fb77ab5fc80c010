using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a model for a product sales price object.
	/// </summary>
	[DebuggerDisplay("SalesPrice Id={Id}")]
	public class SalesPrice {
		/// <summary>
		/// Gets or sets the amount.
		/// </summary>
		public decimal Amount { get; set; }

		/// <summary>
		/// Gets or sets the created information.
		/// </summary>
		public ModificationInfo CreatedInfo { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is applicable.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is applicable; otherwise, <c>false</c>.
		/// </value>
		public bool IsApplicable { get; set; }

		/// <summary>
		/// Gets or sets the organizational unit identifier.
		/// </summary>
		public int OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets the product.
		/// </summary>
		public Product Product { get; set; }

		/// <summary>
		/// Gets or sets the product identifier.
		/// </summary>
		public int ProductId { get; set; }

		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		public decimal? Quantity { get; set; }

		/// <summary>
		/// Gets or sets the sales price type.
		/// </summary>
		/// <value>
		/// The sales price type.
		/// </value>
		public SalesPriceType SalesPriceType { get; set; }

		/// <summary>
		/// Gets or sets the sales price type identifier.
		/// </summary>
		/// <value>
		/// The sales price type identifier.
		/// </value>
		public int SalesPriceTypeId { get; set; }

		/// <summary>
		/// Gets or sets the updated information.
		/// </summary>
		public ModificationInfo UpdatedInfo { get; set; }
	}
}
