using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Awaitable forms of the reservation operations. Each awaitable call has the same command type as
/// its blocking counterpart.
/// </summary>
public interface IStockReservationApiServiceAsyncClient : IStockReservationApiServiceClient
{
    /// <summary>
    /// Allocates reserves and returns a dedicated result type instead of Unit, so the caller gets
    /// allocation details back.
    /// </summary>
    [MustUseReturnValue] Task<Response<AllocateReservesResult>> AllocateReservesAsync(
	    AllocateReservesCommand command);

    /// <summary>
    /// Combines the ordinary allocation and the return allocation in one command, with a result
    /// type of its own.
    /// </summary>
    [MustUseReturnValue] Task<Response<AllocateReservesAndReturnReservesResult>>
	    AllocateReservesAndReturnReservesAsync(AllocateReservesAndReturnReservesCommand command);

    /// <summary>
    /// Allocates return reserves, which are distinct from the ordinary reserves allocated above.
    /// </summary>
    [MustUseReturnValue] Task<Response<AllocateReturnReservesResult>> AllocateReturnReservesAsync(
	    AllocateReturnReservesCommand command);

    /// <summary>
    /// Takes all current reservations for product instance draft to apply.
    /// Reserves of all reserve drafts for related product instance drafts are taken for reservation. The available
    /// amount of stock items is then tested against the taken reserves with the intended effect.
    /// Then the reserve drafts are converted into applicable reserves.
    /// </summary>
    [MustUseReturnValue] Task<Response<Unit>> ApplyAllReservesAsync(ApplyAllReservesCommand command);

    /// <summary>
    /// Takes all current reservations for a specified list of reserve drafts or reserves to apply.
    /// Before giving the reserve drafts the permission to apply, the available
    /// amount of stock items is tested against the reserves with the intended effect.
    /// Then the reserve drafts are converted into creatable reserves.
    /// </summary>
    [MustUseReturnValue] Task<Response<Unit>> ApplyReservesAsync(ApplyReservesCommand command);

    /// <param name="command">A command holding the reserve appendix to create.</param>
    /// <returns>The id of the created reserve appendix.</returns>
    [MustUseReturnValue] Task<Response<CreateReserveAppendixResult>> CreateReserveAppendixAsync(
	    CreateReserveAppendixCommand command);
    
    /// <summary>
    /// Gets appendices containing existing reservations of the specified products in specified organizational units.
    /// </summary>
    /// <exception cref="BadRequestException">If the request is invalid.</exception>
    [MustUseReturnValue] Task<Response<IList<StockAppendixInfo>>> GetAppendixesWithReservationsAsync(
	    GetAppendixesWithReservationsRequest request);

    /// <summary>
    /// Revokes reserves with a command that carries its own revoke scope. Unlike
    /// RevokeReservesAsync below, no exceptions are documented here.
    /// </summary>
    [MustUseReturnValue] Task<Response<Unit>> RevokeAllReservesAsync(
	    RevokeAllReservesCommand command);
    
    /// <summary>
    /// Revokes specified reservation entries.
    /// </summary>
    /// <exception cref="NotFoundException">
    /// If any of the specified reservations within the specified stock transfer operation is not found.
    /// </exception>
    /// <exception cref="BadRequestException">
    /// If any of the specified reservations in any of the specified stock transfer operations is
    /// not complete, or if the request is not valid.
    /// </exception>
    /// <remarks>The command does not check for completeness of the reservation entries.</remarks>
    [MustUseReturnValue] Task<Response<Unit>> RevokeReservesAsync(
	    RevokeReservesCommand command);

    /// <param name="command">A command defining the reserve drafts to use for settlement.</param>
    [MustUseReturnValue] Task<Response<SettleReservesResultCode>> SettleReservesAsync(
	    SettleReservesCommand command);
}
