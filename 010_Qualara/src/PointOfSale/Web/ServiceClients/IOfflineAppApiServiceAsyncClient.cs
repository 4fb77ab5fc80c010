/*
 * Adds a Task-returning OfflineStoreSaleAsync to the blocking offline app client it extends, using
 * the same command and OfflineStoreSaleResult payload.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IOfflineAppApiServiceAsyncClient : IOfflineAppApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<OfflineStoreSaleResult>> OfflineStoreSaleAsync(OfflineStoreSaleCommand command);
}
