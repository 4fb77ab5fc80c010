/*
 * Asynchronous client for financial attachment types. It covers create, delete, single fetch, list
 * fetch, a system name uniqueness check and update. Every method posts its argument through the
 * shared HTTP sender under financial and financialAttachmentType plus the operation name, and
 * returns the task as the sender produced it. Errors are not logged here, unlike in the sync part.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    partial class FinancialAttachmentTypeApiServiceClient
    {
        /// <summary>
        /// Yields the CreateResult envelope for the new attachment type.
        /// </summary>
        public Task<Response<CreateResult>> CreateFinancialAttachmentTypeAsync(
            CreateFinancialAttachmentTypeCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateResult>>(
                     command, "financial", "financialAttachmentType", "createFinancialAttachmentType");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The delete outcome is a DeleteResultCode inside the envelope.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteFinancialAttachmentTypeAsync(
            DeleteFinancialAttachmentTypeCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(
                     command, "financial", "financialAttachmentType", "deleteFinancialAttachmentType");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The single type is wrapped in GetResult and then in the Response envelope.
        /// </summary>
        public Task<Response<GetResult<FinancialAttachmentType>>> GetFinancialAttachmentTypeAsync(
            GetFinancialAttachmentTypeRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<FinancialAttachmentType>>>(
                     request, "financial", "financialAttachmentType", "getFinancialAttachmentType");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// This is the only method here that returns ResponseList rather than a Response of a list,
        /// so callers read the items through that type.
        /// </summary>
        public Task<ResponseList<FinancialAttachmentType>> GetFinancialAttachmentTypesAsync(
            GetFinancialAttachmentTypesRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<FinancialAttachmentType>>(
                     request, "financial", "financialAttachmentType", "getFinancialAttachmentTypes");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Returns a bool for whether the system name is unique. Checking first does not stop a
        /// later create from being rejected by the endpoint.
        /// </summary>
        public Task<Response<bool>> IsFinancialAttachmentTypeSystemNameUniqueAsync(
            IsFinancialAttachmentTypeSystemNameUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(
                     request, "financial", "financialAttachmentType", "isFinancialAttachmentTypeSystemNameUnique");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// An update yields only the Unit envelope, with no payload.
        /// </summary>
        public Task<Response<Unit>> UpdateFinancialAttachmentTypeAsync(
            UpdateFinancialAttachmentTypeCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(
                     command, "financial", "financialAttachmentType", "updateFinancialAttachmentType");

            task.ConfigureAwait(false);
            return task;
        }
    }
}
