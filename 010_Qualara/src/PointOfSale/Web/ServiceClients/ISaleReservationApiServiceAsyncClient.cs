/*
 * Awaitable form of the sale reservation client, inheriting the blocking interface. Each member
 * wraps its counterpart's Response in a Task and takes the same command type.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleReservationApiServiceAsyncClient : ISaleReservationApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<AllocateSaleReservesAndReturnReservesResult>> AllocateSaleReservesAndReturnReservesAsync(AllocateSaleReservesAndReturnReservesCommand command);

    [MustUseReturnValue]
    Task<Response<AllocateSaleReservesResult>> AllocateSaleReservesAsync(AllocateSaleReservesCommand command);

    [MustUseReturnValue]
    Task<Response<AllocateSaleReturnReservesResult>> AllocateSaleReturnReservesAsync(AllocateSaleReturnReservesCommand command);

    /// <summary>
    /// Revoking returns a bare SaleReservationResultCode, whereas the three allocate members each
    /// return a dedicated result type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<SaleReservationResultCode>> RevokeSaleReservesAsync(RevokeSaleReservesCommand command);
}
