/*
 * Sends two actor accounting data commands to an HTTP service. Each command has a blocking method
 * and a task-returning method, and both POST the command through the inherited _httpSender to
 * "accounting", "actorAccountingData" and an action name. Both read the reply as Response<Unit>.
 * Only the blocking form catches an exception, logs it as a warning and rethrows it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    internal class ActorAccountingDataApiServiceClient : WebClient<IActorAccountingDataApiServiceAsyncClient>, IActorAccountingDataApiServiceAsyncClient, IActorAccountingDataApiServiceClient
    {
        public ActorAccountingDataApiServiceClient(WebClientConfiguration config, ILog<ActorAccountingDataApiServiceClient> log, IHttpSender httpSender):base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this same instance, so code that reaches the client through the base class's
        /// Service property calls the methods below.
        /// </summary>
        public override IActorAccountingDataApiServiceAsyncClient Service => this;

        public System.Threading.Tasks.Task<Response<Unit>> RunUpdatingActorBookedBalanceAsync(RunUpdatingActorBookedBalanceCommand command)
        {
            // This action segment matches the one in RunUpdatingActorBookedBalance, so both forms
            // reach the same endpoint; change the two together.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "actorAccountingData", "runUpdatingActorBookedBalance");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> RunUpdatingActorBookedBalance(RunUpdatingActorBookedBalanceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting", "actorAccountingData", "runUpdatingActorBookedBalance");
            }
            catch (System.Exception ex)
            {
                // ex.ToString() records the exception type, message, stack trace and inner
                // exceptions, and the bare throw then rethrows the same exception with its
                // original stack trace.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Unit>> RunUpdatingActorLatestFinancialDateAsync(RunUpdatingActorLatestFinancialDateCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "actorAccountingData", "runUpdatingActorLatestFinancialDate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> RunUpdatingActorLatestFinancialDate(RunUpdatingActorLatestFinancialDateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting", "actorAccountingData", "runUpdatingActorLatestFinancialDate");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
