/*
 * Declares Billwerk plan operations, synchronous first and then an async interface extending it
 * with Task-returning twins of the same five methods. Plans can be created, looked up by unique
 * id, read from Billwerk as BillwerkPlanInfo, updated, or removed in bulk through
 * DeleteBillwerkPlansIfEmpty.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Payments.Web.ServiceClients;

public interface IBillwerkPlanApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateBillwerkPlan(CreateBillwerkPlanCommand command);

    /// <summary>
    /// Returns its own result type rather than the Unit that UpdateBillwerkPlan returns.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteBillwerkPlansIfEmptyResult> DeleteBillwerkPlansIfEmpty(DeleteBillwerkPlansIfEmptyCommand command);

    [MustUseReturnValue]
    Response<GetResult<BillwerkPlan>> GetBillwerkPlanByUniqueId(GetBillwerkPlanByUniqueIdRequest request);

    /// <summary>
    /// The two reads differ in type: GetBillwerkPlanByUniqueId yields BillwerkPlan, while this one
    /// yields BillwerkPlanInfo read from Billwerk.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<BillwerkPlanInfo>> GetBillwerkPlanFromBillwerk(GetBillwerkPlanFromBillwerkRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateBillwerkPlan(UpdateBillwerkPlanCommand command);
}

public interface IBillwerkPlanApiServiceAsyncClient : IBillwerkPlanApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateBillwerkPlanAsync(CreateBillwerkPlanCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteBillwerkPlansIfEmptyResult>> DeleteBillwerkPlansIfEmptyAsync(DeleteBillwerkPlansIfEmptyCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<BillwerkPlan>>> GetBillwerkPlanByUniqueIdAsync(GetBillwerkPlanByUniqueIdRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<BillwerkPlanInfo>>> GetBillwerkPlanFromBillwerkAsync(GetBillwerkPlanFromBillwerkRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateBillwerkPlanAsync(UpdateBillwerkPlanCommand command);
}
