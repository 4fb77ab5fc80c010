/*
 * Declares the synchronous survey type operations: a uniqueness check on the system name, create,
 * update, delete, single, paged, list and by-id reads, a layout read and a lookup. The payload
 * shapes differ per call, so callers must unwrap each Response according to its own type.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

/// <summary>
/// Service client interface for SurveyType API operations
/// </summary>
public interface ISurveyTypeApiServiceClient
{
    [MustUseReturnValue]
    Response<bool> CheckSurveyTypeSystemNameUnique(CheckSurveyTypeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<CreateResult> CreateSurveyType(CreateSurveyTypeCommand command);

    /// <summary>
    /// Deletion returns its own DeleteSurveyTypeResult rather than the DeleteResultCode used by the
    /// survey client.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteSurveyTypeResult> DeleteSurveyType(DeleteSurveyTypeCommand command);

    [MustUseReturnValue]
    Response<GetResult<SurveyType>> GetSurveyType(GetSurveyTypeRequest request);

    /// <summary>
    /// Takes a survey type request but yields a SurveyLayout, not a SurveyType.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<SurveyLayout>> GetSurveyTypeLayout(GetSurveyTypeLayoutRequest request);

    [MustUseReturnValue]
    Response<SurveyTypePagedResult> GetSurveyTypePage(GetSurveyTypePageRequest request);

    [MustUseReturnValue]
    Response<GetListResult<SurveyType>> GetSurveyTypes(GetSurveyTypesRequest request);

    [MustUseReturnValue]
    Response<IReadOnlyList<KeyedResult<int, SurveyType>>> GetSurveyTypesByIds(GetSurveyTypesByIdsRequest request);

    [MustUseReturnValue]
    Response<List<SurveyType>> LookupSurveyType(LookupSurveyTypeRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateSurveyType(UpdateSurveyTypeCommand command);
}
