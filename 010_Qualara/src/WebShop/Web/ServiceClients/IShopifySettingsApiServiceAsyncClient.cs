/*
 * Extends the synchronous Shopify settings client with five Task-returning counterparts. Each
 * takes the same request or command and wraps the same Response type as its synchronous call.
 * Because this interface inherits the synchronous one, an implementation supplies both forms of
 * each call. Every method is marked MustUseReturnValue.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
  public interface IShopifySettingsApiServiceAsyncClient : IShopifySettingsApiServiceClient
  {
    [MustUseReturnValue]
    Task<Response<ShopifyApiVersionsResult>> GetShopifyApiVersionsAsync(GetShopifyApiVersionsRequest request);

    [MustUseReturnValue]
    Task<Response<ShopifyInfoResult>> GetShopifyInfoAsync(GetShopifyInfoRequest request);

    [MustUseReturnValue]
    Task<Response<IList<ShopifyLocationMappingItem>>> GetShopifyLocationMappingsAsync(GetShopifyLocationMappingsRequest request);

    /// <summary>
    /// Response&lt;Unit&gt; carries no result value, so the Response itself is all that reports how
    /// the save went.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> SaveShopifyLocationMappingsAsync(SaveShopifyLocationMappingsCommand command);

    [MustUseReturnValue]
    Task<Response<TestShopifyConfigurationResult>> TestShopifyConfigurationAsync(TestShopifyConfigurationCommand command);
  }
}
