using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// Returns a list of <see cref="GetSupplementSetsForInventoryItemResult"/> with <see cref="System.Collections.Generic.IEnumerable{ProductSupplementSetModel}"/> corresponding to the product or variant ids.
	/// Indicates success if supplements of all ids could be fetched; Otherwise indicates failure.
	/// If a product id is not found, IsSuccess will be false and ResultCode will be <see cref="GetSupplementsForInventoryItemResultCode.ProductNotFound" /><br />
	/// If no suplements found for product/variant it will be an empty list.<br />
	/// Note, that this may fail if more than one supplement is fetched for any of the specified items, i.e., the id list contains more than one element, including the case
    /// that variant supplements are requested but a parent product has its own supplements.
	/// </summary>
	public class GetSupplementSetsForInventoryItemRequest : IRequest
	{
		/// <summary>
		/// Required; when no variant ID is given, the product's own supplements are fetched.
		/// </summary>
		public required int ProductId { get; set; }
		/// <summary>
		/// Optional variant. A parent product with its own supplements can make the request fail
		/// when variant supplements are asked for.
		/// </summary>
		public Optional<int> ProductVariantId { get; set; }
	}
}
