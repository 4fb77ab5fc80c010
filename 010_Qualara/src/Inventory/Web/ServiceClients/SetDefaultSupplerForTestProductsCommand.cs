using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents an internal command that sets a default supplier into all test products,
	/// except the products that have references to the supplier.
	/// </summary>
	public class SetDefaultSupplerForTestProductsCommand : ICommand {
		/// <summary>
		/// Gets or sets an identifier of actor that marked as 'Supplier'.
		/// </summary>
		public required int SupplierActorId { get; set; }
	}
}
