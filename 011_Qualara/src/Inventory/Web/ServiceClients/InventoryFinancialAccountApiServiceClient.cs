/*
 * Gives the inventory service's two financial-account lookups a client surface, each in async and
 * blocking form. Both forms post the request to _httpSender under "inventory",
 * "inventoryFinancialAccount" and the camel-case action name. The blocking forms log failures as
 * warnings and rethrow them.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// FinancialAccount comes from the accounting client namespace imported above, so this
    /// inventory client returns a type defined for another module.
    /// </summary>
    internal class InventoryFinancialAccountApiServiceClient :
       Qualara.Core.Contract.WebClient.WebClient<IInventoryFinancialAccountApiServiceAsyncClient>, IInventoryFinancialAccountApiServiceAsyncClient, IInventoryFinancialAccountApiServiceClient
    {
        public InventoryFinancialAccountApiServiceClient(WebClientConfiguration config, ILog<InventoryFinancialAccountApiServiceClient> log, IHttpSender httpSender)
              : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Used for the async pattern
        /// </summary>
        public override IInventoryFinancialAccountApiServiceAsyncClient Service { get { return this; } }


    #region SyncRegion 

        public async Task<Response<GetResult<FinancialAccount>>> GetInventoryFinancialAccountByNumberAsync(GetInventoryFinancialAccountByNumberRequest request)
    {

        // The awaited result is returned as-is. A failed POST surfaces as an exception from
        // PostAsync, with nothing logged here.
        var result = await _httpSender.PostAsync<Response<GetResult<FinancialAccount>>>(request, "inventory", "inventoryFinancialAccount", "getInventoryFinancialAccountByNumber").ConfigureAwait(false);

        return result;
    }

    public Response<GetResult<FinancialAccount>> GetInventoryFinancialAccountByNumber(GetInventoryFinancialAccountByNumberRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<FinancialAccount>>>(request, "inventory", "inventoryFinancialAccount", "getInventoryFinancialAccountByNumber");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }

    }

        public async Task<Response<IList<KeyedResult<int, FinancialAccount>>>> GetInventoryFinancialAccountsByNumbersAsync(GetInventoryFinancialAccountsByNumbersRequest request)
    {

        var result = await _httpSender.PostAsync<Response<IList<KeyedResult<int, FinancialAccount>>>>(request, "inventory", "inventoryFinancialAccount", "getInventoryFinancialAccountsByNumbers").ConfigureAwait(false);

        return result;
    }

    /// <summary>
    /// Results arrive as KeyedResult entries keyed by int. This method does not reorder, filter or
    /// check them.
    /// </summary>
    public Response<IList<KeyedResult<int, FinancialAccount>>> GetInventoryFinancialAccountsByNumbers(GetInventoryFinancialAccountsByNumbersRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<KeyedResult<int, FinancialAccount>>>>(request, "inventory", "inventoryFinancialAccount", "getInventoryFinancialAccountsByNumbers");
        }
        catch (Exception ex)
        {
            // Logs the full exception text, then rethrows the same exception object so the stack
            // trace is kept.
            _log.Warn(ex.ToString());
            throw;
        }

    }

    #endregion

    }
}
