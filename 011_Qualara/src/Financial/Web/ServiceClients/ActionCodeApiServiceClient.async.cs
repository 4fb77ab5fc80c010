/*
 * Asynchronous action code client. It covers a system name uniqueness check, create, delete,
 * single fetch, fetch all, audit log paging and update. Every method posts its argument through
 * the shared HTTP sender under financial and actionCode plus an operation name, and returns the
 * sender's task unawaited. No method here catches or logs. The matching blocking methods live in
 * the sync part of the same class, and the base class reaches these methods through the Service
 * property.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    partial class ActionCodeApiServiceClient
    {
        /// <summary>
        /// The answer comes back as a bool inside the response envelope. This method only forwards
        /// the check; it does not enforce uniqueness itself.
        /// </summary>
        public Task<Response<bool>> CheckActionCodeSystemNameUniqueAsync(
            CheckActionCodeSystemNameUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(
                     request, "financial", "actionCode", "checkActionCodeSystemNameUnique");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Yields the envelope-wrapped CreateResult that the remote endpoint returns for the new
        /// action code.
        /// </summary>
        public Task<Response<CreateResult>> CreateActionCodeAsync(
            CreateActionCodeCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateResult>>(
                     command, "financial", "actionCode", "createActionCode");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Deletion has its own DeleteActionCodeResult type, not the DeleteResultCode type the
        /// other clients in this folder use.
        /// </summary>
        public Task<Response<DeleteActionCodeResult>> DeleteActionCodeAsync(
            DeleteActionCodeCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteActionCodeResult>>(
                     command, "financial", "actionCode", "deleteActionCode");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The action code arrives inside a GetResult, which is itself inside the Response
        /// envelope.
        /// </summary>
        public Task<Response<GetResult<ActionCode>>> GetActionCodeAsync(
            GetActionCodeRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ActionCode>>>(
                     request, "financial", "actionCode", "getActionCode");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The result type comes from the audit contract namespace and describes one page of audit
        /// log entries.
        /// </summary>
        public Task<Response<GetAuditLogPageResult>> GetActionCodeAuditLogsAsync(
            GetActionCodeAuditLogsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetAuditLogPageResult>>(
                     request, "financial", "actionCode", "getActionCodeAuditLogs");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The whole list comes back as an IList inside one response; any filtering is carried by
        /// the request object.
        /// </summary>
        public Task<Response<IList<ActionCode>>> GetAllActionCodesAsync(
            GetAllActionCodesRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<ActionCode>>>(
                     request, "financial", "actionCode", "getAllActionCodes");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The Unit payload means only the envelope reports how the update went.
        /// </summary>
        public Task<Response<Unit>> UpdateActionCodeAsync(
            UpdateActionCodeCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(
                     command, "financial", "actionCode", "updateActionCode");

            task.ConfigureAwait(false);
            return task;
        }
    }
}
