/*
 * A webshop model update for Shopify connection and sync settings, made of eighteen Optional
 * properties and no required ones, so an initializer may set any subset. It shares the
 * IModelUpdateContract<Webshop> type with ChangeWebshopPropertiesUpdate and
 * ChangeWooCommerceSettingsUpdate, which lets it sit in CreateWebshopCommand.ModelUpdates beside
 * them.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class ChangeShopifySettingsUpdate : IModelUpdateContract<Webshop>
    {
        public Optional<string> AdminApiAccessToken { get; set; }
        public Optional<bool> AllowUpdateProductDescriptions { get; set; }
        public Optional<bool> AllowUpdateProductImages { get; set; }
        public Optional<bool> AllowUpdateProductOtherProperties { get; set; }
        public Optional<string> ApiSecret { get; set; }
        public Optional<string> ApiVersion { get; set; }        
        /// <summary>
        /// BrandStrategy, ConnectionMode and LocationMappingStrategy use types declared outside
        /// this file rather than strings.
        /// </summary>
        public Optional<ShopifyBrandStrategy> BrandStrategy { get; set; }
        public Optional<string> ClientId { get; set; }
        public Optional<string> ClientSecret { get; set; }
        public Optional<ShopifyConnectionMode> ConnectionMode { get; set; }
        public Optional<bool> ContinueSellingWhenOutOfStock { get; set; }
        public Optional<bool> CreateProductsInDraftState { get; set; }
        public Optional<ShopifyLocationMappingStrategy> LocationMappingStrategy { get; set; }
        public Optional<string> LocationShopifyId { get; set; }
        public Optional<string> PublicationShopifyId { get; set; }
        public Optional<bool> SyncCategoriesAsCollections { get; set; }
        public Optional<bool> SyncGiftCards { get; set; }
        public Optional<string> Url { get; set; }
    }
}
