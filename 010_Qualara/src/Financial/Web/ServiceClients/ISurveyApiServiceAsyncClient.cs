/*
 * Extends the synchronous survey client with Task-returning versions of create, delete, get, paged
 * get and update, so any implementation must provide both forms. Each async method takes the same
 * command or request type and wraps the same payload as its synchronous counterpart.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

/// <summary>
/// Async service client interface for Survey API operations
/// </summary>
public interface ISurveyApiServiceAsyncClient : ISurveyApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateSurveyAsync(CreateSurveyCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteSurveyAsync(DeleteSurveyCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<Survey>>> GetSurveyAsync(GetSurveyRequest request);

    [MustUseReturnValue]
    Task<Response<SurveyPagedResult>> GetSurveyPageAsync(GetSurveyPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSurveyAsync(UpdateSurveyCommand command);
}
