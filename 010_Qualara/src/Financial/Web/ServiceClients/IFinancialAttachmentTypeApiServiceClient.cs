/*
 * Declares the blocking attachment type operations. Creation returns a CreateResult, deletion
 * returns a DeleteResultCode, and update returns Unit, each inside a Response.
 */
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialAttachmentTypeApiServiceClient
    {
		[MustUseReturnValue]
        Response<GetResult<FinancialAttachmentType>> GetFinancialAttachmentType(GetFinancialAttachmentTypeRequest request);
		/// <summary>
		/// Unlike every other member of this interface, the list read returns ResponseList instead
		/// of Response&lt;T&gt;.
		/// </summary>
		[MustUseReturnValue]
        ResponseList<FinancialAttachmentType> GetFinancialAttachmentTypes(GetFinancialAttachmentTypesRequest request);
		[MustUseReturnValue]
        Response<bool> IsFinancialAttachmentTypeSystemNameUnique(IsFinancialAttachmentTypeSystemNameUniqueRequest request);
		[MustUseReturnValue]
        Response<CreateResult> CreateFinancialAttachmentType(CreateFinancialAttachmentTypeCommand command);
		[MustUseReturnValue]
        Response<Unit> UpdateFinancialAttachmentType(UpdateFinancialAttachmentTypeCommand command);
		[MustUseReturnValue]
        Response<DeleteResultCode> DeleteFinancialAttachmentType(DeleteFinancialAttachmentTypeCommand command);
    }
}
