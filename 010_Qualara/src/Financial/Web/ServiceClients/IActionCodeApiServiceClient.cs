/*
 * Defines the action code service contract: a uniqueness check on system names, create, get,
 * update and delete of single action codes, a full list, and a page of audit logs. The async
 * interface inherits every sync method and adds a Task-returning twin with the same parameter for
 * each. Both calling styles therefore share one set of request and command types.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IActionCodeApiServiceClient
{
    /// <summary>
    /// The uniqueness answer is a bool carried as the response payload, so it is read separately
    /// from the response wrapper.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> CheckActionCodeSystemNameUnique(CheckActionCodeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<CreateResult> CreateActionCode(CreateActionCodeCommand command);

    /// <summary>
    /// Delete yields its own DeleteActionCodeResult type, while update yields Unit and create
    /// yields the shared CreateResult.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteActionCodeResult> DeleteActionCode(DeleteActionCodeCommand command);

    [MustUseReturnValue]
    Response<GetResult<ActionCode>> GetActionCode(GetActionCodeRequest request);

    [MustUseReturnValue]
    Response<GetAuditLogPageResult> GetActionCodeAuditLogs(GetActionCodeAuditLogsRequest request);

    [MustUseReturnValue]
    Response<IList<ActionCode>> GetAllActionCodes(GetAllActionCodesRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateActionCode(UpdateActionCodeCommand command);
}

public interface IActionCodeApiServiceAsyncClient : IActionCodeApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<bool>> CheckActionCodeSystemNameUniqueAsync(CheckActionCodeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateActionCodeAsync(CreateActionCodeCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteActionCodeResult>> DeleteActionCodeAsync(DeleteActionCodeCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<ActionCode>>> GetActionCodeAsync(GetActionCodeRequest request);

    [MustUseReturnValue]
    Task<Response<GetAuditLogPageResult>> GetActionCodeAuditLogsAsync(GetActionCodeAuditLogsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<ActionCode>>> GetAllActionCodesAsync(GetAllActionCodesRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateActionCodeAsync(UpdateActionCodeCommand command);
}
