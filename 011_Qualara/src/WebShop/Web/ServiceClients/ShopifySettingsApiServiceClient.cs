/*
 * Exposes remote shop settings operations as pairs of synchronous and asynchronous methods built
 * on an injected HTTP sender. Each method passes its request or command unchanged to the sender,
 * together with "webShop", "shopifySettings" and an operation name, and returns the typed Response
 * the sender yields. Synchronous methods log any exception as a warning and rethrow it.
 * Asynchronous ones return the sender's task directly, so failures reach the awaiting caller
 * without being logged here.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Net;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
/// One instance implements both the async and the sync client interface. The base class is
/// parameterised with the async interface, which is the view that Service exposes.
/// </summary>
internal class ShopifySettingsApiServiceClient : WebClient<IShopifySettingsApiServiceAsyncClient>, IShopifySettingsApiServiceAsyncClient, IShopifySettingsApiServiceClient
{
    /// <summary>
    /// Adds no setup of its own. Config, log and sender go to the base, which supplies the _log and
    /// _httpSender fields every method here uses.
    /// </summary>
    public ShopifySettingsApiServiceClient(WebClientConfiguration config, ILog<ShopifySettingsApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this instance, so anything the base reaches through Service calls straight into the
    /// async methods below.
    /// </summary>
    public override IShopifySettingsApiServiceAsyncClient Service => this;

    /// <summary>
    /// Returns the sender's task with no try/catch. An exception is therefore not logged here: it
    /// surfaces wherever the task is awaited, or at once if PostAsync throws before returning a
    /// task.
    /// </summary>
    public Task<Response<ShopifyApiVersionsResult>> GetShopifyApiVersionsAsync(GetShopifyApiVersionsRequest request)
    {
        var result = _httpSender.PostAsync<Response<ShopifyApiVersionsResult>>(request, "webShop", "shopifySettings", "getShopifyApiVersions");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Must pass the same segments as its async twin. The pair differs only in blocking and in
    /// logging errors.
    /// </summary>
    public Response<ShopifyApiVersionsResult> GetShopifyApiVersions(GetShopifyApiVersionsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<ShopifyApiVersionsResult>>(request, "webShop", "shopifySettings", "getShopifyApiVersions");
        }
        catch (Exception ex)
        {
            // ToString puts type, message, stack trace and inner exceptions into one warning. The
            // bare throw that follows keeps the original stack trace for the caller.
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<ShopifyInfoResult>> GetShopifyInfoAsync(GetShopifyInfoRequest request)
    {
        var result = _httpSender.PostAsync<Response<ShopifyInfoResult>>(request, "webShop", "shopifySettings", "getShopifyInfo");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<ShopifyInfoResult> GetShopifyInfo(GetShopifyInfoRequest request)
    {
        try
        {
            return _httpSender.Post<Response<ShopifyInfoResult>>(request, "webShop", "shopifySettings", "getShopifyInfo");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<IList<ShopifyLocationMappingItem>>> GetShopifyLocationMappingsAsync(GetShopifyLocationMappingsRequest request)
    {
        var result = _httpSender.PostAsync<Response<IList<ShopifyLocationMappingItem>>>(request, "webShop", "shopifySettings", "getShopifyLocationMappings");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<IList<ShopifyLocationMappingItem>> GetShopifyLocationMappings(GetShopifyLocationMappingsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<ShopifyLocationMappingItem>>>(request, "webShop", "shopifySettings", "getShopifyLocationMappings");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Unit means the save yields no payload of its own, only the Response envelope.
    /// </summary>
    public Task<Response<Unit>> SaveShopifyLocationMappingsAsync(SaveShopifyLocationMappingsCommand command)
    {
        var result = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "shopifySettings", "saveShopifyLocationMappings");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<Unit> SaveShopifyLocationMappings(SaveShopifyLocationMappingsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "webShop", "shopifySettings", "saveShopifyLocationMappings");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<TestShopifyConfigurationResult>> TestShopifyConfigurationAsync(TestShopifyConfigurationCommand command)
    {
        var result = _httpSender.PostAsync<Response<TestShopifyConfigurationResult>>(command, "webShop", "shopifySettings", "testShopifyConfiguration");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<TestShopifyConfigurationResult> TestShopifyConfiguration(TestShopifyConfigurationCommand command)
    {
        try
        {
            return _httpSender.Post<Response<TestShopifyConfigurationResult>>(command, "webShop", "shopifySettings", "testShopifyConfiguration");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
