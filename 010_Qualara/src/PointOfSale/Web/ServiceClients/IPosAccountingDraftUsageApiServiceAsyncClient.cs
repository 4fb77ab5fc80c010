/*
 * Extends the blocking accounting-draft usage contract with a task-returning lookup that yields an
 * EntityUsage typed by PosAccountingDraftUsageKind inside a GetResult, so implementers must
 * provide both forms.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPosAccountingDraftUsageApiServiceAsyncClient : IPosAccountingDraftUsageApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetResult<EntityUsage<PosAccountingDraftUsageKind>>>> GetAccountingDraftUsageInPosAsync(GetAccountingDraftUsageInPosRequest request);
}
