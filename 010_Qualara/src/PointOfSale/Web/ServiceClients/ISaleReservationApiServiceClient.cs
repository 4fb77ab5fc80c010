/*
 * Blocking client for allocating and revoking sale reserves. AllocateSaleReservesAndReturnReserves
 * is a separate member with its own command and result types, apart from AllocateSaleReserves and
 * AllocateSaleReturnReserves.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleReservationApiServiceClient
{
    [MustUseReturnValue]
    Response<AllocateSaleReservesAndReturnReservesResult> AllocateSaleReservesAndReturnReserves(AllocateSaleReservesAndReturnReservesCommand command);

    [MustUseReturnValue]
    Response<AllocateSaleReservesResult> AllocateSaleReserves(AllocateSaleReservesCommand command);

    [MustUseReturnValue]
    Response<AllocateSaleReturnReservesResult> AllocateSaleReturnReserves(AllocateSaleReturnReservesCommand command);

    [MustUseReturnValue]
    Response<SaleReservationResultCode> RevokeSaleReserves(RevokeSaleReservesCommand command);
}
