using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductPageEntry"/>.
    /// </summary>
    public class ProductPageEntry
    {
        #region Public properties

        /// <summary>
        /// Each Optional member is filled only when requested; without a value means it was not
        /// loaded, not that no data exists.
        /// </summary>
        public Optional<GetCurrentProductSalesPriceResult> CurrentSalesPrice { get; set; }

        public Optional<GetCurrentProductSalesPriceWithoutVatResult> CurrentSalesPriceWithoutVat { get; set; }

        public Optional<ProductImageExistenceData> ImageExistenceData { get; set; }

        public Optional<ProductInventoryEntriesDataSnapshot> InventoryEntriesDataSnapshot { get; set; }

        /// <summary>
        /// Marks the entry as a shadow product.
        /// </summary>
        public bool IsShadow { get; set; }
        
        /// <summary>
        /// Has a value but may still hold null when the product was never on stock.
        /// </summary>
        public Optional<DateTimeOffset?> LastStockDate { get; set; }
        
        /// <summary>
        /// Modification info for this product from the inventory database's point of view,
        /// i.e. presentation of data from service tables (<c>catalog_item</c> + <c>catalog_item_last_update</c>)
        /// but with Tenant passed before as input to product page handler,
        /// resulting in a logical inconsistency.
        /// (See this as a temporary solution to save user and date information.)
        /// </summary>
        public Optional<InventoryItemModificationInfo> ModificationInfo { get; set; }

        /// <summary>
        /// One item for each organizational unit that was requested.
        /// </summary>
        public Optional<IList<ProductOrganizationalUnitProperties>> OrganizationalUnitProperties { get; set; }

        public Optional<ProductOverridablePropertiesModel> OverridableProperties { get; set; }

        /// <summary>
        /// Always sent, unlike the Optional members.
        /// </summary>
        public Product Product { get; set; }

        public Optional<IList<ProductPageProductLocationData>> ProductLocationData { get; set; }

        /// <summary>
        /// Wraps the settings in GetResult so the outcome of loading them is kept with the data.
        /// </summary>
        public Optional<GetResult<ProductPurchaseQuantitySettings>> PurchaseQuantitySettings { get; set; }

        public Optional<IList<GetProductSalesPriceResult>> SalesPrices { get; set; }

        /// <summary>
        /// Has a value but may still hold null when no VAT rate applies.
        /// </summary>
        public Optional<decimal?> SalesPriceVatRate { get; set; }

        public Optional<IList<SearchTag>> SearchTags { get; set; }

        /// <summary>
        /// Aggregated datas from <c>catalog_item_sales_aggregate</c>
        /// </summary>
        public Optional<InventorySoldCountsSnapshot> SoldCountsSnapshot { get; set; }

        public Optional<decimal> StockCount { get; set; }

        /// <summary>
        /// Always sent, unlike the Optional StockCount.
        /// </summary>
        public StockInfo StockInfo { get; set; }

        public Optional<StockLocationsModel> StockLocations { get; set; }

        /// <summary>
        /// Shows the summary of quantity deviations of one single product.
        /// </summary>
        public Optional<StockMovementInfo> StockMovementInfo { get; set; }

        /// <summary>
        /// Typed as List, unlike the other collection members which use IList.
        /// </summary>
        public Optional<List<ProductSupplier>> Suppliers { get; set; }

        public Optional<IList<ProductVariantCurrentSalesPriceItem>> VariantsCurrentSalesPrices { get; set; }

        public Optional<IList<ProductVariantOverridablePropertiesModelItem>> VariantsOverridableProperties { get; set; }

        #endregion
    }

    /// <summary>
    /// Availability of the product in one organizational unit.
    /// </summary>
    public class ProductPageOrganizationalUnitAvailabilityResult
    {
        #region Public properties

        public decimal AvailableCount { get; set; }

        public int OrganizationalUnitId { get; set; }

        public ProductPageOrganizationalUnitAvailabilityResultCode ResultCode { get; set; }

        /// <summary>
        /// Null when the unit has no stock organizational unit.
        /// </summary>
        public int? StockOrganizationalUnitId { get; set; }

        #endregion
    }
}
