/*
 * Wraps the financialAccount actions of an accounting HTTP service: a VAT check, plus creation,
 * lookup and update of financial, sum-from, sum-interval and text accounts, and reads of entry
 * info, account sums and setup. Every method posts its request or command through the inherited
 * _httpSender to "accounting", "financialAccount" and an action name. The sender turns the reply
 * into the Response or ResponseList type given as the generic argument. Each action has a blocking
 * form, which logs any exception as a warning and rethrows it, and a task-returning form, which
 * passes the sender's task through untouched. The class implements both client interfaces and
 * returns itself as Service.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    internal class FinancialAccountApiServiceClient : WebClient<IFinancialAccountApiServiceAsyncClient>, IFinancialAccountApiServiceAsyncClient, IFinancialAccountApiServiceClient
    {
        /// <summary>
        /// The class keeps no state of its own: config, log and the HTTP sender all go to the base
        /// class. Because this class declares no fields, the _log and _httpSender used below are
        /// inherited.
        /// </summary>
        public FinancialAccountApiServiceClient(WebClientConfiguration config, ILog<FinancialAccountApiServiceClient> log, IHttpSender httpSender):base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Exposes this instance as the async interface that the base class is parameterized with;
        /// the blocking methods are reached through the class's other interface.
        /// </summary>
        public override IFinancialAccountApiServiceAsyncClient Service => this;

        public System.Threading.Tasks.Task<Response<bool>> CheckIsVatFinancialAccountAsync(CheckIsVatFinancialAccountRequest request)
        {
            // The route segments are sent as written, so the action name must match the server's
            // endpoint exactly. The blocking CheckIsVatFinancialAccount uses the same segments and
            // must be kept in step.
            var task = _httpSender.PostAsync<Response<bool>>(request, "accounting", "financialAccount", "checkIsVatFinancialAccount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> CheckIsVatFinancialAccount(CheckIsVatFinancialAccountRequest request)
        {
            try
            {
                // Blocks until the sender returns and reads the reply as Response<bool>, the same
                // shape as the task form, so callers get one contract from both.
                return _httpSender.Post<Response<bool>>(request, "accounting", "financialAccount", "checkIsVatFinancialAccount");
            }
            catch (System.Exception ex)
            {
                // Logs the full exception text at warning level, including the stack trace and any
                // inner exceptions. The bare throw that follows keeps the original stack trace, so
                // callers still see the failure and must handle it.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<int>> CreateFinancialAccountAsync(CreateFinancialAccountCommand command)
        {
            // Each create action expects a Response<int> back, and this class passes on whatever
            // int the server puts in it unchecked.
            var task = _httpSender.PostAsync<Response<int>>(command, "accounting", "financialAccount", "createFinancialAccount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> CreateFinancialAccount(CreateFinancialAccountCommand command)
        {
            try
            {
                // Whatever the sender throws is logged in the catch below and rethrown, so this
                // method never returns a value on failure.
                return _httpSender.Post<Response<int>>(command, "accounting", "financialAccount", "createFinancialAccount");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<int>> CreateSumFromAccountAsync(CreateSumFromAccountCommand command)
        {
            // Differs from the other create calls only in its command type and the
            // createSumFromAccount action segment; the reply type is the same Response<int>.
            var task = _httpSender.PostAsync<Response<int>>(command, "accounting", "financialAccount", "createSumFromAccount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> CreateSumFromAccount(CreateSumFromAccountCommand command)
        {
            try
            {
                // Uses the same route as CreateSumFromAccountAsync; if one action name is renamed,
                // the other must be renamed too, or the two forms reach different endpoints.
                return _httpSender.Post<Response<int>>(command, "accounting", "financialAccount", "createSumFromAccount");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<int>> CreateSumIntervalAccountAsync(CreateSumIntervalAccountCommand command)
        {
            // Nothing here awaits the task, so this class does not log a failure; it reaches the
            // caller either as a thrown exception or through the returned task.
            var task = _httpSender.PostAsync<Response<int>>(command, "accounting", "financialAccount", "createSumIntervalAccount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> CreateSumIntervalAccount(CreateSumIntervalAccountCommand command)
        {
            try
            {
                // The command is passed to the sender unchanged, and this class checks nothing
                // about it first.
                return _httpSender.Post<Response<int>>(command, "accounting", "financialAccount", "createSumIntervalAccount");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<int>> CreateTextAccountAsync(CreateTextAccountCommand command)
        {
            // createTextAccount follows the same create pattern and returns Response<int> from a
            // POST of the command.
            var task = _httpSender.PostAsync<Response<int>>(command, "accounting", "financialAccount", "createTextAccount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> CreateTextAccount(CreateTextAccountCommand command)
        {
            try
            {
                // As in every blocking method here, the catch logs and rethrows, so a failure
                // never turns into a default or empty Response<int>.
                return _httpSender.Post<Response<int>>(command, "accounting", "financialAccount", "createTextAccount");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<AccountEntriesInfo>> GetAccountEntriesInfoAsync(GetAccountEntriesInfoRequest request)
        {
            // Although this is a read, it goes through PostAsync with the request object like
            // every other call in this class, and the result comes back as
            // Response<AccountEntriesInfo>.
            var task = _httpSender.PostAsync<Response<AccountEntriesInfo>>(request, "accounting", "financialAccount", "getAccountEntriesInfo");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<AccountEntriesInfo> GetAccountEntriesInfo(GetAccountEntriesInfoRequest request)
        {
            try
            {
                // This blocking counterpart shares the getAccountEntriesInfo segment and the
                // Response<AccountEntriesInfo> type with the task form above.
                return _httpSender.Post<Response<AccountEntriesInfo>>(request, "accounting", "financialAccount", "getAccountEntriesInfo");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<AllAccountsWithSumsModel>> GetAllAccountsWithSumsAsync(GetAllAccountsWithSumsRequest request)
        {
            // The whole AllAccountsWithSumsModel arrives wrapped in a single Response, not in a
            // ResponseList.
            var task = _httpSender.PostAsync<Response<AllAccountsWithSumsModel>>(request, "accounting", "financialAccount", "getAllAccountsWithSums");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<AllAccountsWithSumsModel> GetAllAccountsWithSums(GetAllAccountsWithSumsRequest request)
        {
            try
            {
                // Blocks the calling thread for the whole request; use GetAllAccountsWithSumsAsync
                // where blocking is not wanted.
                return _httpSender.Post<Response<AllAccountsWithSumsModel>>(request, "accounting", "financialAccount", "getAllAccountsWithSums");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<GetResult<FinancialAccount>>> GetFinancialAccountAsync(GetFinancialAccountRequest request)
        {
            // getFinancialAccount and getFinancialAccountByNumber both return
            // Response<GetResult<FinancialAccount>> and differ only in request type and action
            // segment. A caller can therefore switch between the two lookups without changing how
            // it reads the result.
            var task = _httpSender.PostAsync<Response<GetResult<FinancialAccount>>>(request, "accounting", "financialAccount", "getFinancialAccount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<FinancialAccount>> GetFinancialAccount(GetFinancialAccountRequest request)
        {
            try
            {
                // The generic argument sets the type the reply is read into; it must stay
                // Response<GetResult<FinancialAccount>> to match the method's return type.
                return _httpSender.Post<Response<GetResult<FinancialAccount>>>(request, "accounting", "financialAccount", "getFinancialAccount");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<GetResult<FinancialAccount>>> GetFinancialAccountByNumberAsync(GetFinancialAccountByNumberRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<FinancialAccount>>>(request, "accounting", "financialAccount", "getFinancialAccountByNumber");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<FinancialAccount>> GetFinancialAccountByNumber(GetFinancialAccountByNumberRequest request)
        {
            try
            {
                // Failures are logged with the same Warn call as every other blocking method, so
                // the log entry names the failing action only as far as the exception text does.
                return _httpSender.Post<Response<GetResult<FinancialAccount>>>(request, "accounting", "financialAccount", "getFinancialAccountByNumber");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<ResponseList<KeyedResult<int, FinancialAccount>>> GetFinancialAccountsAsync(GetFinancialAccountsRequest request)
        {
            // The list calls return a ResponseList of KeyedResult pairs, each tying an int key to
            // a FinancialAccount, instead of the Response wrapper used for single results.
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, FinancialAccount>>>(request, "accounting", "financialAccount", "getFinancialAccounts");
            task.ConfigureAwait(false);
            return task;
        }

        public ResponseList<KeyedResult<int, FinancialAccount>> GetFinancialAccounts(GetFinancialAccountsRequest request)
        {
            try
            {
                // The type argument must stay ResponseList<KeyedResult<int, FinancialAccount>>, as
                // in the task form, or the two forms would read the same endpoint's reply
                // differently.
                return _httpSender.Post<ResponseList<KeyedResult<int, FinancialAccount>>>(request, "accounting", "financialAccount", "getFinancialAccounts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<ResponseList<KeyedResult<int, FinancialAccount>>> GetFinancialAccountsByNumbersAsync(GetFinancialAccountsByNumbersRequest request)
        {
            // Has the same reply shape as getFinancialAccounts; only the request type and the
            // getFinancialAccountsByNumbers segment differ.
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, FinancialAccount>>>(request, "accounting", "financialAccount", "getFinancialAccountsByNumbers");
            task.ConfigureAwait(false);
            return task;
        }

        public ResponseList<KeyedResult<int, FinancialAccount>> GetFinancialAccountsByNumbers(GetFinancialAccountsByNumbersRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, FinancialAccount>>>(request, "accounting", "financialAccount", "getFinancialAccountsByNumbers");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<FinancialAccountsSetup>> GetFinancialAccountsSetupAsync(GetFinancialAccountsSetupRequest request)
        {
            var task = _httpSender.PostAsync<Response<FinancialAccountsSetup>>(request, "accounting", "financialAccount", "getFinancialAccountsSetup");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<FinancialAccountsSetup> GetFinancialAccountsSetup(GetFinancialAccountsSetupRequest request)
        {
            try
            {
                // This blocking call writes any exception to the warning log and then rethrows it
                // unchanged.
                return _httpSender.Post<Response<FinancialAccountsSetup>>(request, "accounting", "financialAccount", "getFinancialAccountsSetup");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<ResponseList<KeyedResult<int, SumFromAccount>>> GetSumFromAccountsAsync(GetSumFromAccountsRequest request)
        {
            // The list calls for sum-from, sum-interval and text accounts follow the
            // KeyedResult<int, T> pattern of getFinancialAccounts, each with its own account type
            // T.
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, SumFromAccount>>>(request, "accounting", "financialAccount", "getSumFromAccounts");
            task.ConfigureAwait(false);
            return task;
        }

        public ResponseList<KeyedResult<int, SumFromAccount>> GetSumFromAccounts(GetSumFromAccountsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, SumFromAccount>>>(request, "accounting", "financialAccount", "getSumFromAccounts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<ResponseList<KeyedResult<int, SumIntervalAccount>>> GetSumIntervalAccountsAsync(GetSumIntervalAccountsRequest request)
        {
            // getSumIntervalAccounts returns KeyedResult entries of SumIntervalAccount, and its
            // int key type matches the other list calls.
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, SumIntervalAccount>>>(request, "accounting", "financialAccount", "getSumIntervalAccounts");
            task.ConfigureAwait(false);
            return task;
        }

        public ResponseList<KeyedResult<int, SumIntervalAccount>> GetSumIntervalAccounts(GetSumIntervalAccountsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, SumIntervalAccount>>>(request, "accounting", "financialAccount", "getSumIntervalAccounts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<ResponseList<KeyedResult<int, TextAccount>>> GetTextAccountsAsync(GetTextAccountsRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, TextAccount>>>(request, "accounting", "financialAccount", "getTextAccounts");
            task.ConfigureAwait(false);
            return task;
        }

        public ResponseList<KeyedResult<int, TextAccount>> GetTextAccounts(GetTextAccountsRequest request)
        {
            try
            {
                // The blocking text-account list call returns the same
                // ResponseList<KeyedResult<int, TextAccount>> as its task form.
                return _httpSender.Post<ResponseList<KeyedResult<int, TextAccount>>>(request, "accounting", "financialAccount", "getTextAccounts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<UpdateAccountResult>> UpdateFinancialAccountAsync(UpdateFinancialAccountCommand command)
        {
            // All four update actions reply with Response<UpdateAccountResult>, so callers read
            // update outcomes the same way for every account kind.
            var task = _httpSender.PostAsync<Response<UpdateAccountResult>>(command, "accounting", "financialAccount", "updateFinancialAccount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<UpdateAccountResult> UpdateFinancialAccount(UpdateFinancialAccountCommand command)
        {
            try
            {
                // The create calls reply with Response<int>, but the updates reply with
                // UpdateAccountResult; keep the generic argument in step with the interface.
                return _httpSender.Post<Response<UpdateAccountResult>>(command, "accounting", "financialAccount", "updateFinancialAccount");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<UpdateAccountResult>> UpdateSumFromAccountAsync(UpdateSumFromAccountCommand command)
        {
            // updateSumFromAccount sits on the same financialAccount controller segment as
            // createSumFromAccount and getSumFromAccounts.
            var task = _httpSender.PostAsync<Response<UpdateAccountResult>>(command, "accounting", "financialAccount", "updateSumFromAccount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<UpdateAccountResult> UpdateSumFromAccount(UpdateSumFromAccountCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateAccountResult>>(command, "accounting", "financialAccount", "updateSumFromAccount");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<UpdateAccountResult>> UpdateSumIntervalAccountAsync(UpdateSumIntervalAccountCommand command)
        {
            var task = _httpSender.PostAsync<Response<UpdateAccountResult>>(command, "accounting", "financialAccount", "updateSumIntervalAccount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<UpdateAccountResult> UpdateSumIntervalAccount(UpdateSumIntervalAccountCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateAccountResult>>(command, "accounting", "financialAccount", "updateSumIntervalAccount");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<UpdateAccountResult>> UpdateTextAccountAsync(UpdateTextAccountCommand command)
        {
            // Like the other task forms, this one returns its task without awaiting it, so the
            // caller decides when and where to observe completion.
            var task = _httpSender.PostAsync<Response<UpdateAccountResult>>(command, "accounting", "financialAccount", "updateTextAccount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<UpdateAccountResult> UpdateTextAccount(UpdateTextAccountCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateAccountResult>>(command, "accounting", "financialAccount", "updateTextAccount");
            }
            catch (System.Exception ex)
            {
                // Warns and rethrows, the same handling that every blocking method in this class
                // uses.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
