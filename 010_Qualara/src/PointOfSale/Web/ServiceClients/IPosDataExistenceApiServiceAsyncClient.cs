/*
 * Inherits the blocking data-existence check and adds its task-returning twin, which yields a List
 * of PosDataExistenceResult inside a Response rather than a single value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPosDataExistenceApiServiceAsyncClient : IPosDataExistenceApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<List<PosDataExistenceResult>>> CheckActorHasPosDataAsync(CheckActorHasPosDataRequest request);
}
