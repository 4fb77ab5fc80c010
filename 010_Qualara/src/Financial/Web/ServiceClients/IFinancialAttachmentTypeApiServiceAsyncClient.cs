/*
 * Gives Task-based versions of the attachment type operations by extending
 * IFinancialAttachmentTypeApiServiceClient: single and list reads, a system name uniqueness check,
 * and create, update and delete. Each keeps the synchronous member's argument and result type,
 * wrapped in a Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialAttachmentTypeApiServiceAsyncClient : IFinancialAttachmentTypeApiServiceClient
    {
		[MustUseReturnValue]
        Task<Response<GetResult<FinancialAttachmentType>>> GetFinancialAttachmentTypeAsync(GetFinancialAttachmentTypeRequest request);
		/// <summary>
		/// The list read returns a ResponseList rather than a Response of a list, so callers handle
		/// a different envelope type here than for the other members.
		/// </summary>
		[MustUseReturnValue]
        Task<ResponseList<FinancialAttachmentType>> GetFinancialAttachmentTypesAsync(GetFinancialAttachmentTypesRequest request);
		[MustUseReturnValue]
        Task<Response<bool>> IsFinancialAttachmentTypeSystemNameUniqueAsync(IsFinancialAttachmentTypeSystemNameUniqueRequest request);
		[MustUseReturnValue]
        Task<Response<CreateResult>> CreateFinancialAttachmentTypeAsync(CreateFinancialAttachmentTypeCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> UpdateFinancialAttachmentTypeAsync(UpdateFinancialAttachmentTypeCommand command);
		[MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteFinancialAttachmentTypeAsync(DeleteFinancialAttachmentTypeCommand command);
	}
}
