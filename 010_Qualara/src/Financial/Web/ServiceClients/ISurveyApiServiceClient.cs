/*
 * Declares the synchronous survey operations. Commands drive the changes and requests drive the
 * reads: create reports a CreateResult, delete a DeleteResultCode, update Unit, the single read a
 * GetResult and the page read a SurveyPagedResult.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

/// <summary>
/// Service client interface for Survey API operations
/// </summary>
public interface ISurveyApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateSurvey(CreateSurveyCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteSurvey(DeleteSurveyCommand command);

    [MustUseReturnValue]
    Response<GetResult<Survey>> GetSurvey(GetSurveyRequest request);

    [MustUseReturnValue]
    Response<SurveyPagedResult> GetSurveyPage(GetSurveyPageRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateSurvey(UpdateSurveyCommand command);
}
