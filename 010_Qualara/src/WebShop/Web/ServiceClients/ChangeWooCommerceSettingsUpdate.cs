/*
 * A webshop model update for WooCommerce connection and sync settings, built from seventeen
 * Optional properties with no required member, so any subset may be set. Its
 * IModelUpdateContract<Webshop> type lets it be placed in CreateWebshopCommand.ModelUpdates
 * alongside the Shopify and general webshop updates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.WebShop.Web.ServiceClients
{
    /// <summary>
    /// Update <see cref="WooCommerceSettings"/> of a <see cref="Webshop"/>
    /// </summary>
    public class ChangeWooCommerceSettingsUpdate : IModelUpdateContract<Webshop>
    {
        public Optional<bool> AllowUpdateCategoryDescription { get; set; }
        public Optional<bool> AllowUpdateProductDescriptions { get; set; }
        public Optional<bool> AllowUpdateProductImages { get; set; }
        public Optional<bool> AllowUpdateProductOtherProperties { get; set; }
        public Optional<string> ApiKey { get; set; }
        public Optional<string> ApiSecret { get; set; }
        /// <summary>
        /// BackorderHandling, DocumentSyncKind, EpayCaptureSide and StockHandling use types
        /// declared outside this file rather than strings.
        /// </summary>
        public Optional<WooBackorderHandling> BackorderHandling { get; set; }
        public Optional<int> BrandSearchTagTypeId { get; set; }
        public Optional<string> BrandTopLevelGroupName { get; set; }
        public Optional<bool> CreateProductsInDraftState { get; set; }
        public Optional<WooDocumentSyncKind> DocumentSyncKind { get; set; }
        public Optional<EpayCaptureSideKind> EpayCaptureSide { get; set; }
        public Optional<WooStockHandling> StockHandling { get; set; }
        public Optional<bool> SyncGiftCards { get; set; }
        public Optional<string> Url { get; set; }
        public Optional<string> WordPressPassword { get; set; }
        public Optional<string> WordPressUser { get; set; }

    }
}
