/*
 * Exposes one remote query, getAccountingDraftUsageInFinancial, whose reply wraps an EntityUsage
 * typed by FinancialAccountingDraftUsageKind. The request is posted to the ("financial",
 * "financialAccountingDraftUsage", operation) route. The async method returns the sender's task
 * directly, while the blocking one logs any failure as a warning and rethrows it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api;
using System;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class FinancialAccountingDraftUsageApiServiceClient : WebClient<IFinancialAccountingDraftUsageApiServiceAsyncClient>, IFinancialAccountingDraftUsageApiServiceAsyncClient, IFinancialAccountingDraftUsageApiServiceClient
    {
        public FinancialAccountingDraftUsageApiServiceClient(WebClientConfiguration config, ILog<FinancialAccountingDraftUsageApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service resolves to this object, which also implements the async client interface.
        /// </summary>
        public override IFinancialAccountingDraftUsageApiServiceAsyncClient Service => this;

        public Task<Response<GetResult<EntityUsage<FinancialAccountingDraftUsageKind>>>> GetAccountingDraftUsageInFinancialAsync(GetAccountingDraftUsageInFinancialRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<EntityUsage<FinancialAccountingDraftUsageKind>>>>(request, "financial", "financialAccountingDraftUsage", "getAccountingDraftUsageInFinancial");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The nested generic type must match in both variants, because the sender deserializes the
        /// reply into exactly this type.
        /// </summary>
        public Response<GetResult<EntityUsage<FinancialAccountingDraftUsageKind>>> GetAccountingDraftUsageInFinancial(GetAccountingDraftUsageInFinancialRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EntityUsage<FinancialAccountingDraftUsageKind>>>>(request, "financial", "financialAccountingDraftUsage", "getAccountingDraftUsageInFinancial");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
