/*
 * Defines a batch command that updates one product by EntityId and returns ProductUpdateResult.
 * Besides field updates, it can carry a conversion to a non-stock product, variant ordering,
 * supplier changes, variant commands and purchase quantity settings, each wrapped in Optional.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UpdateProductCommand : ICommandWithResult<ProductUpdateResult>
	{
		public Optional<ConvertToNonStockProductArguments> ConvertToNonStockProductArguments { get; set; }

		public required int EntityId { get; set; }

		public List<IModelUpdateContract<ProductUpdateModel>> ModelUpdates { get; set; }

		public Optional<OrderProductVariantsModel> OrderProductVariantsModel { get; set; }

		public Optional<ProductSuppliersChangeSet> ProductSuppliersChangeSet { get; set; }

		public Optional<ProductVariantCommandsContainer> ProductVariantCommands { get; set; }

		public Optional<UpdatePurchaseQuantitySettingsModel> PurchaseQuantitySettings { get; set; }

		/// <summary>
		/// Only ModelUpdates is initialised here. The constructor does not set the Optional
		/// members.
		/// </summary>
		public UpdateProductCommand()
		{
			ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>();
		}
	}
}
