/*
 * Wraps the product, variant and instance price endpoints for the sync tool. Every method that
 * calls a client first opens a TokenContext scope with Token, then resolves the service client and
 * sends one command or a series of paged requests. Write methods return the error's message, or
 * its error code as text, on failure and null on success. Bulk reads split the product ids into
 * chunks of 100 and check the cancellation token before each request. Where the organizational
 * unit parameter is optional, null falls back to the class's OrganizationalUnitId.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.Core.Config;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

public sealed partial class ProductBulkClient : IThrottledBulkClient
{
	/// <summary>
	/// The organizational unit is sent exactly as given. Unlike the optional parameters further
	/// down, it never falls back to the class default.
	/// </summary>
	public string UpdateVariantPurchaseQuantity(int variantId, int minQuantity, int maxQuantity, int? deliveryPacketSize, bool warnIfDeliveryPacketSizeIsNotMet, int organizationalUnitId)
	{
		// The scope is disposed when the method returns, so the resolved client's call runs only
		// under Token.
		using (TokenContext.BeginScope(Token))
		{
			var result = Resolve<IProductVariantApiServiceClient>().UpdateProductVariantPurchaseQuantitySettings(new UpdateProductVariantPurchaseQuantitySettingsCommand
			{
				ProductVariantId = variantId,
				MinQuantity = minQuantity,
				MaxQuantity = maxQuantity,
				DeliveryPacketSize = deliveryPacketSize,
				WarnIfDeliveryPacketSizeIsNotMet = warnIfDeliveryPacketSizeIsNotMet,
				OrganizationalUnitId = organizationalUnitId.ToOptional()
			});
			// A failure reports the error's message if it has one, otherwise its error code as
			// text.
			return result.IsFailed ? (result.Error?.Message ?? result.Error?.ErrorCode.ToString()) : null;
		}
	}

	public string UpdateStandardCostPrice(int productId, decimal costPrice, int? organizationalUnitId = null)
	{
		using (TokenContext.BeginScope(Token))
		{
			var result = Resolve<IProductApiServiceClient>().UpdateProductCostPrice(new UpdateProductCostPriceCommand
			{
				ProductId = productId,
				CostPrice = costPrice,
				OrganizationalUnitId = organizationalUnitId ?? OrganizationalUnitId
			});
			return result.IsFailed ? (result.Error?.Message ?? result.Error?.ErrorCode.ToString()) : null;
		}
	}

	/// <summary>
	/// isAutoUpdated picks which field the update sets: true writes DefaultCostPrice, false writes
	/// CostPrice. The other field is left unset.
	/// </summary>
	public string UpdateVariantStandardCostPrice(int variantId, decimal costPrice, bool isAutoUpdated)
	{
		using (TokenContext.BeginScope(Token))
		{
			var updates = !isAutoUpdated
				? new ChangeProductVariantModelUpdate { CostPrice = costPrice.ToOptionalNullable() }
				: new ChangeProductVariantModelUpdate { DefaultCostPrice = costPrice.ToOptionalNullable() };

			var result = Resolve<IProductVariantApiServiceClient>().UpdateProductVariant(new UpdateProductVariantCommand
			{
				EntityId = variantId,
				ModelUpdates = new List<IModelUpdateContract<ProductVariantUpdateModel>> { updates }
			});
			return result.IsFailed ? (result.Error?.Message ?? result.Error?.ErrorCode.ToString()) : null;
		}
	}

	/// <summary>
	/// Sends every id in a single command, with no chunking. Each product maps to its result code,
	/// or to null when its entry carries no value.
	/// </summary>
	public IReadOnlyDictionary<int, SetCurrentSalesPriceTypeResultCode?> SetCurrentSalesPriceType(IReadOnlyList<int> productIds, int salesPriceTypeId, int? organizationalUnitId = null)
	{
		using (TokenContext.BeginScope(Token))
		{
			var response = Resolve<ISalesPriceApiServiceClient>().SetCurrentSalesPriceTypeForProducts(new SetCurrentSalesPriceTypeForProductsCommand
			{
				ProductIds = productIds.ToList(),
				SalePriceTypeId = salesPriceTypeId,
				OrganizationalUnitId = (organizationalUnitId ?? OrganizationalUnitId).ToOptional()
			});

			return response.UnwrapValue().ToDictionary(it => it.Key, it => it.GetValueOrDefault()?.Code);
		}
	}

	/// <summary>
	/// Builds a map from product to price type to sales price.
	/// </summary>
	public IReadOnlyDictionary<int, IReadOnlyDictionary<int, SalesPrice>> GetSalesPrices(IReadOnlyList<int> productIds, IReadOnlyList<int> salesPriceTypeIds, CancellationToken cancellationToken, int? organizationalUnitId = null)
	{
		using (TokenContext.BeginScope(Token))
		{
			var salesPriceClient = Resolve<ISalesPriceApiServiceClient>();
			var matrix = new Dictionary<int, IReadOnlyDictionary<int, SalesPrice>>();
			// Example: 250 ids give three requests at offsets 0, 100 and 200, with 100, 100 and 50
			// ids.
			for (var i = 0; i < productIds.Count; i += 100)
			{
				// Cancelling throws here, before the next request, and the chunks already
				// collected are discarded.
				cancellationToken.ThrowIfCancellationRequested();
				var response = salesPriceClient.GetSalesPricesForProducts(new GetSalesPricesForProductsRequest
				{
					ProductIds = productIds.Skip(i).Take(100).ToList(),
					SalesPriceTypesIds = salesPriceTypeIds.ToList(),
					OrganizationalUnitId = (organizationalUnitId ?? OrganizationalUnitId).ToOptional()
				});
				foreach (var product in response.UnwrapValue().Items)
				{
					// Entries with a failed code or a null price are dropped, so a product can map
					// to an empty dictionary. Products missing from the response are absent from
					// the map. A repeated price type id within one product would make ToDictionary
					// throw.
					matrix[product.ProductId] = product.SalesPrices
						.Where(it => it.Code == GetProductSalesPriceResultCode.Success && it.SalesPrice != null)
						.ToDictionary(it => it.SalesPriceTypeId, it => it.SalesPrice!);
				}
			}
			return matrix;
		}
	}

	/// <summary>
	/// Keeps only successful results. Products whose entry is empty or failed are left out rather
	/// than mapped to null.
	/// </summary>
	public IReadOnlyDictionary<int, GetCurrentProductSalesPriceResult> GetCurrentSalesPrices(IReadOnlyList<int> productIds, CancellationToken cancellationToken, int? organizationalUnitId = null)
	{
		using (TokenContext.BeginScope(Token))
		{
			var salesPriceClient = Resolve<ISalesPriceApiServiceClient>();
			var map = new Dictionary<int, GetCurrentProductSalesPriceResult>();
			for (var i = 0; i < productIds.Count; i += 100)
			{
				cancellationToken.ThrowIfCancellationRequested();
				var response = salesPriceClient.GetCurrentSalesPrices(new GetCurrentSalesPricesRequest
				{
					ProductIds = productIds.Skip(i).Take(100).ToList(),
					OrganizationalUnitId = (organizationalUnitId ?? OrganizationalUnitId).ToOptional()
				});
				foreach (var product in response.UnwrapValue())
				{
					var result = product.GetValueOrDefault();
					if (result != null && result.IsSuccess)
					{
						map[product.Key] = result;
					}
				}
			}
			return map;
		}
	}

	/// <summary>
	/// Ordinal price type id per product: the result's own ordinal price type, else the one from its preferences;
	/// only positive ids are returned, 100 products per request.
	/// </summary>
	public IReadOnlyDictionary<int, int> CurrentOrdinalPriceTypes(IReadOnlyList<int> productIds, CancellationToken cancellationToken, int? organizationalUnitId = null)
	{
		using (TokenContext.BeginScope(Token))
		{
			var salesPriceClient = Resolve<ISalesPriceApiServiceClient>();
			var map = new Dictionary<int, int>();
			for (var i = 0; i < productIds.Count; i += 100)
			{
				cancellationToken.ThrowIfCancellationRequested();
				var response = salesPriceClient.GetCurrentSalesPrices(new GetCurrentSalesPricesRequest
				{
					ProductIds = productIds.Skip(i).Take(100).ToList(),
					OrganizationalUnitId = (organizationalUnitId ?? OrganizationalUnitId).ToOptional()
				});
				foreach (var product in response.UnwrapValue())
				{
					var result = product.GetValueOrDefault();
					// ?? falls back only on null, never on zero. If the result's id is null and
					// the preference is 7, the answer is 7. If the result's id is 0, the
					// preference is never consulted, and the product is dropped at the check
					// below.
					var id = result?.OrdinalSalesPriceTypeId
						?? result?.Preferences?.CurrentOrdinalSalesPriceTypeId;
					// This pattern rejects null, zero and negative ids in a single test.
					if (id is > 0)
					{
						map[product.Key] = id.Value;
					}
				}
			}
			return map;
		}
	}

	/// <summary>
	/// Sets the product's sales price for the given sales price type
	/// and makes that price type the product's current one.
	/// </summary>
	/// <returns>The error message, or <c>null</c> on success.</returns>
	public string SetStandardSalesPrice(int productId, int salesPriceTypeId, decimal amount)
	{
		// The price is written first. If that write fails, the current price type is left
		// untouched. Both calls open their own token scope and use the class's organizational
		// unit.
		var priceError = SetProductSalesPrices(productId, new[] { new SetSalePriceModel { SalesPriceTypeId = salesPriceTypeId, Amount = amount } });
		if (priceError != null)
		{
			return priceError;
		}

		// GetValueOrDefault yields null when the product is missing from the answer, which
		// produces the "no answer" text.
		var currentResult = SetCurrentSalesPriceType(new[] { productId }, salesPriceTypeId)
			.GetValueOrDefault(productId);
		// AlreadySet counts as success, so repeating this call for a type that is already current
		// returns null.
		if (currentResult is not (SetCurrentSalesPriceTypeResultCode.Success or SetCurrentSalesPriceTypeResultCode.AlreadySet))
		{
			return $"The sales price is set, but not as the current one ({currentResult?.ToString() ?? "no answer"}).";
		}
		return null;
	}

	public string SetProductSalesPrices(int productId, IReadOnlyList<SetSalePriceModel> prices, int? organizationalUnitId = null)
	{
		using (TokenContext.BeginScope(Token))
		{
			var response = Resolve<ISalesPriceApiServiceClient>().SetProductSalesPrices(new SetProductSalesPricesCommand
			{
				ProductId = productId,
				SetSalesPriceModels = prices.ToArray(),
				OrganizationalUnitId = (organizationalUnitId ?? OrganizationalUnitId).ToOptional()
			});
			return response.IsFailed ? (response.Error?.Message ?? response.Error?.ErrorCode.ToString()) : null;
		}
	}

	public string SetVariantSalesPrices(int variantId, IReadOnlyList<SetSalePriceModel> prices, bool switchOnOwnPrices, int? organizationalUnitId = null)
	{
		using (TokenContext.BeginScope(Token))
		{
			var updates = new List<IModelUpdateContract<ProductVariantUpdateModel>>();
			// The override flag goes in the same command, ahead of the price change set, so one
			// request both switches the variant to its own prices and writes them.
			if (switchOnOwnPrices)
			{
				updates.Add(new ChangeProductVariantModelUpdate { OverrideProductSalesPrice = true.ToOptional() });
			}
			updates.Add(new ChangeProductVariantSalesPricesUpdate
			{
				ChangeSet = new SalesPriceChangeSet
				{
					OrganizationalUnitId = (organizationalUnitId ?? OrganizationalUnitId).ToOptional(),
					SetSalesPriceModels = Optional.New<IList<SetSalePriceModel>>(prices.ToList())
				}
			});

			var result = Resolve<IProductVariantApiServiceClient>().UpdateProductVariant(new UpdateProductVariantCommand
			{
				EntityId = variantId,
				ModelUpdates = updates
			});
			return result.IsFailed ? (result.Error?.Message ?? result.Error?.ErrorCode.ToString()) : null;
		}
	}

	public string SetInstancePrices(int instanceId, decimal? salesPrice, decimal? discountSalesPrice)
	{
		using (TokenContext.BeginScope(Token))
		{
			var instanceClient = Resolve<IProductInstanceApiServiceClient>();
			// Each price is sent only when it is non-null, the sales price first. If both are
			// null, no request is made and null is returned.
			if (salesPrice != null)
			{
				var response = instanceClient.SetProductInstanceSalesPrice(new SetProductInstanceSalesPriceCommand
				{
					ProductInstanceId = instanceId,
					SalesPrice = salesPrice.Value
				});
				if (response.IsFailed)
				{
					// Returning here means the discount price is not attempted after a failed
					// sales price write.
					return response.Error?.Message ?? response.Error?.ErrorCode.ToString();
				}
			}

			if (discountSalesPrice != null)
			{
				var response = instanceClient.UpdateProductInstance(new UpdateProductInstanceCommand
				{
					EntityId = instanceId,
					ModelUpdates = new List<IModelUpdateContract<ProductInstanceModel>>
					{
						new ChangeProductInstanceModelUpdate { DiscountSalesPrice = discountSalesPrice.Value.ToOptionalNullable() }
					}
				});
				if (response.IsFailed)
				{
					return response.Error?.Message ?? response.Error?.ErrorCode.ToString();
				}
			}

			return null;
		}
	}

	/// <summary>
	/// Each page entry loads the variant's basic properties plus its sales prices model.
	/// </summary>
	public IReadOnlyList<ProductVariantPageEntry> LoadVariants(IReadOnlyList<int> productIds, CancellationToken cancellationToken, int? organizationalUnitId = null)
	{
		using (TokenContext.BeginScope(Token))
		{
			var variantClient = Resolve<IProductVariantApiServiceClient>();
			var entries = new List<ProductVariantPageEntry>();
			for (var productsOffset = 0; productsOffset < productIds.Count; productsOffset += 100)
			{
				// products are filtered in chunks of 100, each chunk read page by page
				var productChunk = productIds.Skip(productsOffset).Take(100).ToList();
				var pageOffset = 0;
				while (true)
				{
					cancellationToken.ThrowIfCancellationRequested();
					var response = variantClient.GetProductVariantPage(new GetProductVariantPageRequest
					{
						Offset = pageOffset,
						Count = 100,
						ProductIds = Optional.New<IList<int>>(productChunk),
						OrganizationalUnitId = (organizationalUnitId ?? OrganizationalUnitId).ToOptional(),
						PropertiesToLoad = ProductVariantProperties.Basic.ToOptional(),
						PageEntryPropertiesToLoad = ProductVariantPageEntryProperties.SalesPricesModel.ToOptional()
					});
					var page = response.UnwrapValue().Entries;
					entries.AddRange(page);
					// A short page ends the chunk. Example: 230 variants come back as pages of
					// 100, 100 and 30, and 30 stops the loop. With exactly 200 variants, a third
					// request returns 0 entries before stopping.
					if (page.Count < 100)
					{
						break;
					}
					pageOffset += 100;
				}
			}
			return entries;
		}
	}

	/// <summary>
	/// Requests only instances in the NotSold state.
	/// </summary>
	public IReadOnlyList<ProductInstance> LoadUnsoldInstances(IReadOnlyList<int> productIds, CancellationToken cancellationToken)
	{
		using (TokenContext.BeginScope(Token))
		{
			var instanceClient = Resolve<IProductInstanceApiServiceClient>();
			var entries = new List<ProductInstance>();
			for (var productsOffset = 0; productsOffset < productIds.Count; productsOffset += 100)
			{
				// products are filtered in chunks of 100, each chunk read page by page
				var productChunk = productIds.Skip(productsOffset).Take(100).ToList();
				var pageOffset = 0;
				while (true)
				{
					cancellationToken.ThrowIfCancellationRequested();
					var response = instanceClient.GetProductInstancePage(new GetProductInstancePageRequest
					{
						Offset = pageOffset,
						Count = 100,
						ProductIds = Optional.New<IList<int>>(productChunk),
						IsSoldStates = Optional.New<IList<ProductInstanceIsSoldState>>(new List<ProductInstanceIsSoldState> { ProductInstanceIsSoldState.NotSold })
					});
					var page = response.UnwrapValue().Entries;
					// Discarded instances are filtered after the page arrives. The end-of-data
					// check uses the unfiltered page count, so filtering never stops paging early.
					entries.AddRange(page.Where(it => !it.IsDiscarded));
					if (page.Count < 100)
					{
						break;
					}
					pageOffset += 100;
				}
			}
			return entries;
		}
	}
}
