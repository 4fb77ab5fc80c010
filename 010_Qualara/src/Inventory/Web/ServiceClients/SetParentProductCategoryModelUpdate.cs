using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a value for <see cref="ProductCategory.ParentCategoryId"/> update.
	/// </summary>
	public class SetParentProductCategoryModelUpdate : IModelUpdateContract<ProductCategory> {
		/// <summary>
		/// Gets or sets the parent product category identifier.
		/// </summary>
		public required int ParentProductCategoryId { get; set; }
	}
}
