/*
 * Prepares purchase-document data through the session's service clients. Purchase order items
 * become display lines carrying ordered-elsewhere and reserved quantities, and a product is added
 * to a purchase invoice as a new line built from product and stock-account data. Two per-unit
 * boolean settings are also read, each falling back to false.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Documents
{
	/// <summary>
	/// Both quantities are looked up by the (ProductId, VariantId) key. An item without inventory
	/// data gets null for both, while a product missing from a dictionary gets 0, so null and zero
	/// mean different things.
	/// </summary>
	private static DocumentLine ToDocumentLine(PurchaseOrderItem it, Dictionary<(int, int?), decimal> ordered, Dictionary<(int, int?), decimal> reserved)
	{
		PurchaseItemInventoryData inventoryItemData = it.InventoryItemData;
		PurchaseItemInventoryData reservedData = it.InventoryItemData;
		// The display name falls back to an empty string, and a remark made only of whitespace is
		// stored as null.
		DocumentLine es = new DocumentLine(it.InventoryItemData?.ProductIdentifier, it.InventoryItemData?.DisplayName ?? "", it.Quantity, it.Price, it.Amount, it.DeliveredQuantity)
		{
			Id = it.Id,
			Remark = (string.IsNullOrWhiteSpace(it.Remark) ? null : it.Remark),
			SalesPrice = it.SalesPrice,
			OrderedElsewhere = inventoryItemData == null
				? null
				: ordered.GetValueOrDefault((inventoryItemData.ProductId, inventoryItemData.VariantId)),
			Reserved = reservedData == null
				? null
				: reserved.GetValueOrDefault((reservedData.ProductId, reservedData.VariantId))
		};
		return es;
	}

	/// <summary>
	/// True only for the currency whose Id equals invoiceCurrency and that is not the default. For
	/// example, Id 3 with invoiceCurrency 3 and IsDefault false gives true.
	/// </summary>
	private static bool IsForeignInvoiceCurrency(Currency it, int invoiceCurrency)
	{
		return it.Id == invoiceCurrency && !it.IsDefault;
	}

	/// <summary>
	/// Fetches the product for the current unit, then resolves its addition stock account, then
	/// sends a single new line to UpdatePurchaseInvoiceAsync. If either lookup fails, an
	/// InvalidOperationException is thrown before anything is sent.
	/// </summary>
	public async Task AddPurchaseInvoiceLineAsync(int invoiceId, int productId, int? variantId, string name, decimal quantity, SupplierVat supplierVat)
	{
		int unit = access.OrganizationalUnitId;
		IList<ProductInfo> source = await access.Session.CallAsync(async clients => (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductInfosAsync(new GetProductInfosRequest
		{
			OrganizationUnitId = unit,
			Ids = new List<int> { productId }
		})).UnwrapValue());
		// Only the first returned product is used, and an empty result throws.
		ProductInfo product = source.FirstOrDefault() ?? throw new InvalidOperationException(Texts.L("Produktet findes ikke i Sapera."));
		// Looks up the addition stock account; a missing account stops the line from being added.
		FinancialAccount financialAccount = await access.Session.CallAsync(async clients => (await clients.Resolve<IFinancialAccountApiServiceAsyncClient>().GetFinancialAccountByNumberAsync(new GetFinancialAccountByNumberRequest { Number = product.AdditionStockAccountNumber })).UnwrapValue().GetValueOrDefault())
			?? throw new InvalidOperationException(Texts.LF("Lagerkontoen {0} findes ikke i Sapera", product.AdditionStockAccountNumber));
		// When the supplier's default VAT option is present, it sets the rate and the custom VAT
		// type. Otherwise the rate comes from the account's VAT type, which always supplies
		// VatTypeId.
		VatOption vatOption = supplierVat?.Default;
		// The price is the product's cost price, or 0 when none is set. The discount is zero, and
		// StockAccountNumber repeats the addition stock account.
		CreatePurchaseInvoiceItemModelUpdate createPurchaseInvoiceItemModelUpdate = new CreatePurchaseInvoiceItemModelUpdate
		{
			Uuid = Guid.NewGuid().ToOptional(),
			Quantity = quantity,
			Price = product.CostPrice.GetValueOrDefault(),
			DiscountAmount = decimal.Zero,
			IsExemptVat = supplierVat?.IsExempt ?? false,
			InventoryItemData = new PurchaseDeliveryItemInventoryData
		{
			ProductId = product.Id,
			VariantId = variantId,
			ProductIdentifier = product.ProductIdentifier,
			DisplayName = name,
			ProductKind = product.Type,
			IsFractionalQuantityAllowed = product.IsFractionalQuantityAllowed,
			IsPriceChangeAllowed = true,
			InstanceRequirement = product.InstanceRequirementOnPurchase,
			IsProductInstanceRequired = product.IsInstanceRequired
		},
			FinancialData = new PurchaseInvoiceItemFinancialData
		{
			StockAccountNumber = product.AdditionStockAccountNumber,
			AdditionStockAccountNumber = product.AdditionStockAccountNumber,
			SubtractionStockAccountNumber = product.SubtractionStockAccountNumber,
			CostOfSalesAccountNumber = product.CostOfSalesAccountNumber,
			UsedAdditionStockAccountNumber = product.UsedAdditionStockAccountNumber,
			UsedSubtractionStockAccountNumber = product.UsedSubtractionStockAccountNumber,
			UsedCostOfSalesAccountNumber = product.UsedCostOfSalesAccountNumber,
			VatRate = ((vatOption != null) ? vatOption.Rate : financialAccount.VatType?.Rate),
			VatTypeId = financialAccount.VatType?.Id,
			CustomVatTypeId = vatOption?.Id
		}
		};
		await UpdatePurchaseInvoiceAsync(invoiceId, createPurchaseInvoiceItemModelUpdate);
	}

	/// <summary>
	/// Returns true only when the first setting value's BoolValue is true. A missing value, a null,
	/// or a MisaviaCallException all give false.
	/// </summary>
	public async Task<bool> PurchaseOrderUpdatesProductAsync()
	{
		try
		{
			List<SettingValueOnly> values = await access.Session.CallAsync(async clients => (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
			{
				CategorySystemName = "PurchaseOrderCategory",
				SettingSystemNames = new List<string>(1) { "PurchaseOrderUpdateProductOnOrderChangesSetting" },
				LevelId = new LevelId
				{
					Id = access.OrganizationalUnitId,
					TypeSystemName = "OrganizationalUnit"
				}
			})).UnwrapValue());
			return values.FirstOrDefault()?.BoolValue == true;
		}
		catch (MisaviaCallException)
		{
			return false;
		}
	}

	/// <summary>
	/// Uses the same lookup pattern on an already resolved client container rather than a session
	/// call. Only MisaviaRefusedException is turned into false; other failures propagate.
	/// </summary>
	private static async Task<bool> PreventManualAddingToStockAsync(Qualara.Core.Container.IAppContainer clients, int organizationalUnitId)
	{
		try
		{
			List<SettingValueOnly> values = (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
			{
				CategorySystemName = "PurchaseInvoiceCategory",
				SettingSystemNames = new List<string>(1) { "PurchaseInvoicePreventManualAddingToStockSetting" },
				LevelId = new LevelId
				{
					Id = organizationalUnitId,
					TypeSystemName = "OrganizationalUnit"
				}
			})).UnwrapValue();
			return values.FirstOrDefault()?.BoolValue == true;
		}
		catch (MisaviaRefusedException)
		{
			return false;
		}
	}
}
