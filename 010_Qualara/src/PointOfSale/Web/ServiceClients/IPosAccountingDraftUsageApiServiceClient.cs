/*
 * Declares a blocking query whose Response wraps a GetResult of
 * EntityUsage<PosAccountingDraftUsageKind>; IPosAccountingDraftUsageApiServiceAsyncClient inherits
 * it and adds the task-returning form.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPosAccountingDraftUsageApiServiceClient
{
    [MustUseReturnValue]
    Response<GetResult<EntityUsage<PosAccountingDraftUsageKind>>> GetAccountingDraftUsageInPos(GetAccountingDraftUsageInPosRequest request);
}
