/*
 * Declares five synchronous Shopify settings calls: API versions, shop info, reading and saving
 * location mappings, and a configuration test. Reads take a Request type and changes take a
 * Command type. Each returns a Response wrapping its result and is marked MustUseReturnValue.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
  public interface IShopifySettingsApiServiceClient
  {
    [MustUseReturnValue]
    Response<ShopifyApiVersionsResult> GetShopifyApiVersions(GetShopifyApiVersionsRequest request);

    [MustUseReturnValue]
    Response<ShopifyInfoResult> GetShopifyInfo(GetShopifyInfoRequest request);

    /// <summary>
    /// Mappings come back as an IList of items, while SaveShopifyLocationMappings takes a command
    /// rather than that list.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<ShopifyLocationMappingItem>> GetShopifyLocationMappings(GetShopifyLocationMappingsRequest request);

    [MustUseReturnValue]
    Response<Unit> SaveShopifyLocationMappings(SaveShopifyLocationMappingsCommand command);

    [MustUseReturnValue]
    Response<TestShopifyConfigurationResult> TestShopifyConfiguration(TestShopifyConfigurationCommand command);
  }
}
