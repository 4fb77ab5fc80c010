/*
 * Wraps three remote accounting-actor operations so that each can be called either asynchronously
 * or blocking. Every method casts its argument to IRequest and posts it with a fixed three-part
 * route through the HTTP sender inherited from WebClient. The Task form uses PostAsync and the
 * blocking form uses Post. Blocking forms log any exception as a warning and rethrow it, while
 * async forms return the sender's task with no handling of their own.
 */
using System.Threading.Tasks;

using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One instance implements both client interfaces, and the async interface is also the base
    /// class's generic argument.
    /// </summary>
    internal class AccountingActorApiServiceClient
        : WebClient<IAccountingActorApiServiceAsyncClient>,
            IAccountingActorApiServiceAsyncClient,
            IAccountingActorApiServiceClient
    {
        public AccountingActorApiServiceClient(
            WebClientConfiguration config,
            ILog<AccountingActorApiServiceClient> log,
            IHttpSender httpSender
        )
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returns this instance, which works because the class itself implements the async
        /// interface the base is typed on.
        /// </summary>
        public override IAccountingActorApiServiceAsyncClient Service => this;

        public Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<AccountingActorUsageKind>>>> GetAccountingActorUsageAsync(GetAccountingActorUsageRequest request)
        {
            // The blocking twin below uses the same three route strings; changing one without the
            // other would send the two forms to different operations.
            var response = _httpSender.PostAsync<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<AccountingActorUsageKind>>>>((IRequest)request, "accounting", "accountingActor", "getAccountingActorUsage");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<AccountingActorUsageKind>>> GetAccountingActorUsage(GetAccountingActorUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<AccountingActorUsageKind>>>>((IRequest)request, "accounting", "accountingActor", "getAccountingActorUsage");
            }
            catch (System.Exception e)
            {
                // ToString includes the exception type, message and stack trace, so the warning
                // holds the full failure text.
                _log.Warn(e.ToString());
                // A bare throw keeps the original stack trace, so callers still see the real
                // failure after it has been logged.
                throw;
            }
        }
        public Task<Response<QueueEmailForAccountingActorsResult>> QueueEmailForAccountingActorsAsync(QueueEmailForAccountingActorsCommand command)
        {
            // Only the third route segment differs between operations here; the first two are
            // shared by all six methods in this class.
            var response = _httpSender.PostAsync<Response<QueueEmailForAccountingActorsResult>>((IRequest)command, "accounting", "accountingActor", "queueEmailForAccountingActors");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<QueueEmailForAccountingActorsResult> QueueEmailForAccountingActors(QueueEmailForAccountingActorsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<QueueEmailForAccountingActorsResult>>((IRequest)command, "accounting", "accountingActor", "queueEmailForAccountingActors");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<SendSmsInAccountingResult>> SendSmsInAccountingAsync(SendSmsInAccountingCommand command)
        {
            var response = _httpSender.PostAsync<Response<SendSmsInAccountingResult>>((IRequest)command, "accounting", "accountingActor", "sendSmsInAccounting");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<SendSmsInAccountingResult> SendSmsInAccounting(SendSmsInAccountingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SendSmsInAccountingResult>>((IRequest)command, "accounting", "accountingActor", "sendSmsInAccounting");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

    }

}
