/*
 * Wraps the two user worklog-lock operations, reading locks and setting locks, as HTTP POST calls
 * through the injected IHttpSender. Each has a blocking method that logs any exception as a
 * warning and rethrows it, and a Task-returning method that passes the sender's task straight back
 * without catching. Within each pair the arguments and response type are identical, and Service
 * returns this instance to the base as its async client.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Scheduling.Web.ServiceClients
{
    internal class UserWorklogLockApiServiceClient
        : WebClient<IUserWorklogLockApiServiceAsyncClient>, IUserWorklogLockApiServiceAsyncClient, IUserWorklogLockApiServiceClient
    {
        public UserWorklogLockApiServiceClient(WebClientConfiguration config, ILog<UserWorklogLockApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override IUserWorklogLockApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// Locks come back as KeyedResult entries with int keys, one UserWorklogLockInfo per key,
        /// in a read-only list inside Response.
        /// </summary>
        public Task<Response<IReadOnlyList<KeyedResult<int, UserWorklogLockInfo>>>> GetUserWorklogLocksAsync(GetUserWorklogLocksRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<KeyedResult<int, UserWorklogLockInfo>>>>(request, "scheduling", "userWorklogLock", "getUserWorklogLocks");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IReadOnlyList<KeyedResult<int, UserWorklogLockInfo>>> GetUserWorklogLocks(GetUserWorklogLocksRequest request)
        {
            try
            {
                // This method blocks on Post. The arguments match GetUserWorklogLocksAsync
                // exactly, so both must change together.
                return _httpSender.Post<Response<IReadOnlyList<KeyedResult<int, UserWorklogLockInfo>>>>(request, "scheduling", "userWorklogLock", "getUserWorklogLocks");
            }
            catch (System.Exception e)
            {
                // The full exception text is logged, and the bare throw then rethrows the same
                // exception with its stack trace intact.
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Setting locks expects Response&lt;Unit&gt;, so only the Response wrapper tells the
        /// caller whether the command succeeded.
        /// </summary>
        public Task<Response<Unit>> SetUserWorklogLocksAsync(SetUserWorklogLocksCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "userWorklogLock", "setUserWorklogLocks");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> SetUserWorklogLocks(SetUserWorklogLocksCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "scheduling", "userWorklogLock", "setUserWorklogLocks");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
