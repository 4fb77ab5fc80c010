/*
 * Sends a financial SMS message as a remote call, through an async method that returns the
 * sender's task unawaited or a blocking one that logs any exception as a warning before rethrowing
 * it. Both POST the command through _httpSender to the same "financial", "financialSms",
 * "sendFinancialSmsMessage" route, and the SendSmsResult type comes from the communication service
 * clients namespace.
 */
using System;
using System.Threading.Tasks;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class FinancialSmsApiServiceClient : WebClient<IFinancialSmsApiServiceAsyncClient>,
        IFinancialSmsApiServiceAsyncClient, IFinancialSmsApiServiceClient
    {
        public FinancialSmsApiServiceClient(WebClientConfiguration config, ILog<FinancialSmsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IFinancialSmsApiServiceAsyncClient Service => this;

        public Task<Response<SendSmsResult>> SendFinancialSmsMessageAsync(SendFinancialSmsMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<SendSmsResult>>(command, "financial", "financialSms", "sendFinancialSmsMessage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<SendSmsResult> SendFinancialSmsMessage(SendFinancialSmsMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SendSmsResult>>(command, "financial", "financialSms", "sendFinancialSmsMessage");
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack trace after the warning is logged.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
