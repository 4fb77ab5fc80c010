using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Awaitable forms of the stock number series operations; inheriting the blocking interface means
/// an implementation has to provide both forms of every call.
/// </summary>
public interface IStockNumberSeriesApiServiceAsyncClient : IStockNumberSeriesApiServiceClient
{
    /// <param name="command">The command creating the stock number series.</param>
    /// <returns>The id of the new stock number series.</returns>
    /// <exception cref="Qualara.Core.Contract.Api.Exceptions.BadRequestException">
    /// If the command is invalid.
    /// </exception>
    [MustUseReturnValue] Task<Response<int>> CreateStockNumberSeriesAsync(CreateStockNumberSeriesCommand command);

    /// <param name="request">Provides all parameters to get all existing stock number series.</param>
    /// <returns>All existing stock number series.</returns>
    [MustUseReturnValue] Task<Response<IList<InventoryNumberSeries>>> GetAllStockNumberSeriesAsync(
	    GetAllStockNumberSeriesRequest request);

    /// <param name="request">Request object holding the request parameters.</param>
    /// <returns>The stock number series with the specified identifier.</returns>
    [MustUseReturnValue] Task<Response<GetResult<InventoryNumberSeries>>> GetStockNumberSeriesAsync(
	    GetStockNumberSeriesRequest request);

    /// <summary>Checks if the identifier is unique.</summary>
    /// <param name="request">Request object holding the request parameter.</param>
    /// <remarks>A name defined by a stock organizational unit does also block names for its suborganizational units.</remarks>
    /// <returns>True if the identifier is unique.</returns>
    [MustUseReturnValue] Task<Response<bool>> IsStockNumberSeriesIdentifierUniqueAsync(
        IsStockNumberSeriesIdentifierUniqueRequest request);

    /// <summary>
    /// Changes the name of a stock number series, and transfers the relating stock number series metadata records
    /// to the new stock number series.
    /// </summary>
    /// <param name="command">A command holding the rename parameters.</param>
    [MustUseReturnValue] Task<Response<Unit>> UpdateStockNumberSeriesAsync(UpdateStockNumberSeriesCommand command);
}
