/*
 * Fetches financial data for sales items from the accounting endpoint in one request. It returns a
 * read-only list that pairs each SalesItemFinancialDataKey with its SalesItemFinancialData. As in
 * the sibling clients, the task variant passes the inherited IHttpSender's task straight back. The
 * blocking variant logs exceptions as warnings and rethrows them.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class SalesItemAccountingApiServiceClient : WebClient<ISalesItemAccountingApiServiceAsyncClient>, ISalesItemAccountingApiServiceAsyncClient, ISalesItemAccountingApiServiceClient
    {
        public SalesItemAccountingApiServiceClient(
                WebClientConfiguration config,
                ILog<SalesItemAccountingApiServiceClient> log,
                IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        public override ISalesItemAccountingApiServiceAsyncClient Service => this;

        public Task<Response<IReadOnlyList<KeyedResult<SalesItemFinancialDataKey, SalesItemFinancialData>>>> GetSalesItemsFinancialDataAsync(GetSalesItemsFinancialDataRequest request)
        {
            // Each KeyedResult carries its key alongside its data, so entries can be matched by
            // key. Because the list is typed IReadOnlyList, callers get no mutation methods
            // through this type.
            Task<Response<IReadOnlyList<KeyedResult<SalesItemFinancialDataKey, SalesItemFinancialData>>>> task = _httpSender.PostAsync<Response<IReadOnlyList<KeyedResult<SalesItemFinancialDataKey, SalesItemFinancialData>>>>(request, "financial", "salesItemAccounting", "getSalesItemsFinancialData");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<IReadOnlyList<KeyedResult<SalesItemFinancialDataKey, SalesItemFinancialData>>> GetSalesItemsFinancialData(GetSalesItemsFinancialDataRequest request)
        {
            try
            {
                // Same route strings as the async variant. On failure, the exception's full
                // ToString output is logged before the rethrow.
                return _httpSender.Post<Response<IReadOnlyList<KeyedResult<SalesItemFinancialDataKey, SalesItemFinancialData>>>>(request, "financial", "salesItemAccounting", "getSalesItemsFinancialData");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
