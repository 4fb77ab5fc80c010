/*
 * Blocking action code client. It mirrors the async part method for method, using the same
 * operation names and result types. Each call runs inside a try block that logs the exception's
 * full text as a warning and then rethrows it, so callers still have to handle failures. Any error
 * response the remote endpoint returns without throwing is passed back untouched inside the
 * Response value.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    partial class ActionCodeApiServiceClient
    {
        /// <summary>
        /// Returns the remote endpoint's bool verdict on whether the system name is unique. A
        /// thrown error is logged, not turned into false.
        /// </summary>
        public Response<bool> CheckActionCodeSystemNameUnique(
            CheckActionCodeSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(
                         request, "financial", "actionCode", "checkActionCodeSystemNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts the create command and returns its CreateResult envelope. A failure is logged as a
        /// warning and then rethrown.
        /// </summary>
        public Response<CreateResult> CreateActionCode(
            CreateActionCodeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(
                         command, "financial", "actionCode", "createActionCode");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the DeleteActionCodeResult from the delete operation. A thrown error is logged
        /// and rethrown, not returned as a result.
        /// </summary>
        public Response<DeleteActionCodeResult> DeleteActionCode(
            DeleteActionCodeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteActionCodeResult>>(
                         command, "financial", "actionCode", "deleteActionCode");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetches one action code wrapped in GetResult. Whether a missing item arrives as an error
        /// or an empty result depends on the endpoint, not on this code.
        /// </summary>
        public Response<GetResult<ActionCode>> GetActionCode(
            GetActionCodeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ActionCode>>>(
                         request, "financial", "actionCode", "getActionCode");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetches one page of audit log entries for action codes. Paging values travel in the
        /// request unchanged.
        /// </summary>
        public Response<GetAuditLogPageResult> GetActionCodeAuditLogs(
            GetActionCodeAuditLogsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetAuditLogPageResult>>(
                         request, "financial", "actionCode", "getActionCodeAuditLogs");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns every action code the endpoint sends back, as an IList.
        /// </summary>
        public Response<IList<ActionCode>> GetAllActionCodes(
            GetAllActionCodesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ActionCode>>>(
                         request, "financial", "actionCode", "getAllActionCodes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends the update command and returns a payload-free Response. Exceptions follow the same
        /// log-then-rethrow path as the other methods.
        /// </summary>
        public Response<Unit> UpdateActionCode(
            UpdateActionCodeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                         command, "financial", "actionCode", "updateActionCode");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
