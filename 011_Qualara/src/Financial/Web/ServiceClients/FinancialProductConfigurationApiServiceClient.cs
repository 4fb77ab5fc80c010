/*
 * Exposes create, get and update for a financial product configuration as remote calls. Each async
 * method returns the sender's task as is and is paired with a blocking method that logs any
 * exception as a warning and rethrows it. All three operations POST the command or request through
 * _httpSender using "financial" and "financialProductConfiguration" plus the operation name, so
 * the two forms of an operation share one endpoint. The class implements both client interfaces
 * and gives itself out as the base client's Service.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class FinancialProductConfigurationApiServiceClient : WebClient<IFinancialProductConfigurationApiServiceAsyncClient>,
        IFinancialProductConfigurationApiServiceAsyncClient, IFinancialProductConfigurationApiServiceClient
    {
        public FinancialProductConfigurationApiServiceClient(WebClientConfiguration config, ILog<FinancialProductConfigurationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance, so the async interface that the base WebClient is typed on
        /// resolves to the methods below.
        /// </summary>
        public override IFinancialProductConfigurationApiServiceAsyncClient Service => this;

        public Task<Response<CreateResult>> CreateFinancialProductConfigurationAsync(CreateFinancialProductConfigurationCommand command)
        {
            // There is no try/catch here, so a failed POST reaches the caller through the task, or
            // directly if PostAsync throws before returning one, without the warning the sync
            // method writes.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "financialProductConfiguration", "createFinancialProductConfiguration");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateFinancialProductConfiguration(CreateFinancialProductConfigurationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "financial", "financialProductConfiguration", "createFinancialProductConfiguration");
            }
            catch (Exception ex)
            {
                // Logs the full exception text, then the bare throw rethrows the same exception
                // with its original stack trace.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<FinancialProductConfiguration>>> GetFinancialProductConfigurationAsync(GetFinancialProductConfigurationRequest request)
        {
            // Get returns the configuration inside GetResult, while update returns Response<Unit>
            // with no typed result.
            var task = _httpSender.PostAsync<Response<GetResult<FinancialProductConfiguration>>>(request, "financial", "financialProductConfiguration", "getFinancialProductConfiguration");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<FinancialProductConfiguration>> GetFinancialProductConfiguration(GetFinancialProductConfigurationRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<FinancialProductConfiguration>>>(request, "financial", "financialProductConfiguration", "getFinancialProductConfiguration");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateFinancialProductConfigurationAsync(UpdateFinancialProductConfigurationCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "financialProductConfiguration", "updateFinancialProductConfiguration");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateFinancialProductConfiguration(UpdateFinancialProductConfigurationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "financialProductConfiguration", "updateFinancialProductConfiguration");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
