/*
 * Blocking financial attachment type client, matching the async part in operation names and result
 * types. Each method posts inside a try block. Any exception is logged as a warning with its full
 * text, including the stack trace, and then rethrown unchanged, so the logging adds a record
 * without changing what callers must handle.
 */
using System;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    partial class FinancialAttachmentTypeApiServiceClient
    {
        /// <summary>
        /// Returns the CreateResult for the new type. Failures are logged, then rethrown.
        /// </summary>
        public Response<CreateResult> CreateFinancialAttachmentType(
            CreateFinancialAttachmentTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(
                         command, "financial", "financialAttachmentType", "createFinancialAttachmentType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the DeleteResultCode envelope from the delete operation.
        /// </summary>
        public Response<DeleteResultCode> DeleteFinancialAttachmentType(
            DeleteFinancialAttachmentTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(
                         command, "financial", "financialAttachmentType", "deleteFinancialAttachmentType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns one attachment type wrapped in GetResult.
        /// </summary>
        public Response<GetResult<FinancialAttachmentType>> GetFinancialAttachmentType(
            GetFinancialAttachmentTypeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<FinancialAttachmentType>>>(
                         request, "financial", "financialAttachmentType", "getFinancialAttachmentType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the types as a ResponseList, the same shape the async list call uses.
        /// </summary>
        public ResponseList<FinancialAttachmentType> GetFinancialAttachmentTypes(
            GetFinancialAttachmentTypesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<FinancialAttachmentType>>(
                         request, "financial", "financialAttachmentType", "getFinancialAttachmentTypes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the endpoint's bool answer on system name uniqueness. A thrown error is not
        /// treated as false.
        /// </summary>
        public Response<bool> IsFinancialAttachmentTypeSystemNameUnique(
            IsFinancialAttachmentTypeSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(
                         request, "financial", "financialAttachmentType", "isFinancialAttachmentTypeSystemNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends the update and returns the Unit envelope, which reports the outcome.
        /// </summary>
        public Response<Unit> UpdateFinancialAttachmentType(
            UpdateFinancialAttachmentTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                         command, "financial", "financialAttachmentType", "updateFinancialAttachmentType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                // A bare throw preserves the sender's stack trace for callers.
                throw;
            }
        }
    }
}
