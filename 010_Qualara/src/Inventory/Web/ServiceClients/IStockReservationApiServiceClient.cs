using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Blocking client for reservations. Allocation, apply, revoke and settle each take their own
/// command type.
/// </summary>
public interface IStockReservationApiServiceClient
{
    /// <summary>
    /// Allocates reserves and returns the allocation outcome wrapped in the response.
    /// </summary>
    [MustUseReturnValue] Response<AllocateReservesResult> AllocateReserves(AllocateReservesCommand command);

    /// <summary>
    /// Runs ordinary and return reserve allocation in a single command.
    /// </summary>
    [MustUseReturnValue] Response<AllocateReservesAndReturnReservesResult> AllocateReservesAndReturnReserves(
	    AllocateReservesAndReturnReservesCommand command);

    /// <summary>
    /// Allocates return reserves only.
    /// </summary>
    [MustUseReturnValue] Response<AllocateReturnReservesResult> AllocateReturnReserves(
	    AllocateReturnReservesCommand command);

    /// <summary>
    /// Takes all current reservations for product instance draft to apply.
    /// Reserves of all reserve drafts for related product instance drafts are taken for reservation. The available
    /// amount of stock items is then tested against the taken reserves with the intended effect.
    /// Then the reserve drafts are converted into applicable reserves.
    /// </summary>
    [MustUseReturnValue] Response<Unit> ApplyAllReserves(ApplyAllReservesCommand command);

    /// <summary>
    /// Takes all current reservations for a specified list of reserve drafts or reserves to apply.
    /// Before giving the reserve drafts the permission to apply, the available
    /// amount of stock items is tested against the reserves with the intended effect.
    /// Then the reserve drafts are converted into creatable reserves.
    /// </summary>
    [MustUseReturnValue] Response<Unit> ApplyReserves(ApplyReservesCommand command);

    /// <param name="command">A command holding the reserve appendix to create.</param>
    /// <returns>The id of the created reserve appendix.</returns>
    [MustUseReturnValue] Response<CreateReserveAppendixResult> CreateReserveAppendix(
	    CreateReserveAppendixCommand command);
    
    /// <summary>
    /// Gets appendices containing existing reservations of the specified products in specified organizational units.
    /// </summary>
    /// <exception cref="BadRequestException">If the request is invalid.</exception>
    [MustUseReturnValue] Response<IList<StockAppendixInfo>> GetAppendixesWithReservations(
	    GetAppendixesWithReservationsRequest request);

    /// <summary>
    /// Revokes reserves as defined by the command and returns Unit, so success shows only through
    /// the response wrapper.
    /// </summary>
    [MustUseReturnValue] Response<Unit> RevokeAllReserves(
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
    [MustUseReturnValue] Response<Unit> RevokeReserves(RevokeReservesCommand command);

    /// <param name="command">A command defining the reserve drafts to use for settlement.</param>
    [MustUseReturnValue] Response<SettleReservesResultCode> SettleReserves(
	    SettleReservesCommand command);
}
