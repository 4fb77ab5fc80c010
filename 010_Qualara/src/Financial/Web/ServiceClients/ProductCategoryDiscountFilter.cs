namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// Discount filter that depends on product category.
	/// </summary>
	public class ProductCategoryDiscountFilter
		: IDiscountFilter
	{
		/// <summary>
		/// Discount applies only to products in this category.
		/// </summary>
		public int ProductCategoryId { get; set; }
	}
}
