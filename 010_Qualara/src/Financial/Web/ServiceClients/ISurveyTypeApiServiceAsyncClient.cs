/*
 * Extends the synchronous survey type client with Task-returning twins of its ten operations, so
 * an implementation supplies both blocking and awaitable forms. Each async method keeps the
 * parameter type and the response payload of its synchronous counterpart, adding only the Task
 * wrapper.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

/// <summary>
/// Async service client interface for SurveyType API operations
/// </summary>
public interface ISurveyTypeApiServiceAsyncClient : ISurveyTypeApiServiceClient
{
    /// <summary>
    /// Resolves to a plain bool inside the response rather than a result object.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<bool>> CheckSurveyTypeSystemNameUniqueAsync(CheckSurveyTypeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateSurveyTypeAsync(CreateSurveyTypeCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteSurveyTypeResult>> DeleteSurveyTypeAsync(DeleteSurveyTypeCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<SurveyType>>> GetSurveyTypeAsync(GetSurveyTypeRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SurveyLayout>>> GetSurveyTypeLayoutAsync(GetSurveyTypeLayoutRequest request);

    [MustUseReturnValue]
    Task<Response<SurveyTypePagedResult>> GetSurveyTypePageAsync(GetSurveyTypePageRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<SurveyType>>> GetSurveyTypesAsync(GetSurveyTypesRequest request);

    /// <summary>
    /// Pairs each survey type with an int key and hands the list back read-only.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IReadOnlyList<KeyedResult<int, SurveyType>>>> GetSurveyTypesByIdsAsync(GetSurveyTypesByIdsRequest request);

    /// <summary>
    /// Unlike GetSurveyTypesAsync, which wraps a GetListResult, this lookup returns a bare mutable
    /// List.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<SurveyType>>> LookupSurveyTypeAsync(LookupSurveyTypeRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSurveyTypeAsync(UpdateSurveyTypeCommand command);
}
