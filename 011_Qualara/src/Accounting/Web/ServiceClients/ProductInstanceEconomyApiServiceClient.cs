/*
 * Wraps the single product-instance-economy operation, posting the overview request to the
 * inherited _httpSender with "accounting", "productInstanceEconomy" and the operation name, once
 * asynchronously and once blocking. Only the blocking version logs an exception as a warning
 * before rethrowing it.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

internal class ProductInstanceEconomyApiServiceClient : WebClient<IProductInstanceEconomyApiServiceAsyncClient>, IProductInstanceEconomyApiServiceAsyncClient, IProductInstanceEconomyApiServiceClient
{
   public ProductInstanceEconomyApiServiceClient(WebClientConfiguration config, ILog<ProductInstanceEconomyApiServiceClient> log, IHttpSender httpSender)
      : base(config, log, httpSender) {}

   /// <summary>
   /// Returning this makes the client its own service object for the WebClient base.
   /// </summary>
   public override IProductInstanceEconomyApiServiceAsyncClient Service => this;

   #region IProductInstanceEconomyApiService methods

   public Task<Response<ProductInstanceEconomyOverview>> GetProductInstanceEconomyOverviewAsync(GetProductInstanceEconomyOverviewRequest request)
   {
      var result = _httpSender.PostAsync<Response<ProductInstanceEconomyOverview>>(request, "accounting", "productInstanceEconomy", "getProductInstanceEconomyOverview");
      result.ConfigureAwait(false);
      return result;
   }

   /// <summary>
   /// Uses the same strings as the async method; keep both in step when renaming the operation.
   /// </summary>
   public Response<ProductInstanceEconomyOverview> GetProductInstanceEconomyOverview(GetProductInstanceEconomyOverviewRequest request)
   {
      try
      {
         return _httpSender.Post<Response<ProductInstanceEconomyOverview>>(request, "accounting", "productInstanceEconomy", "getProductInstanceEconomyOverview");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   #endregion
}
