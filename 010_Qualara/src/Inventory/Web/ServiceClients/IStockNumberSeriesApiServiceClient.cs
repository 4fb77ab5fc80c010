using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Blocking client for stock number series. Every call returns a wrapped response, and
/// MustUseReturnValue marks that response as something the caller has to read, not throw away.
/// </summary>
public interface IStockNumberSeriesApiServiceClient
{
    /// <param name="command">The command creating the stock number series.</param>
    /// <returns>The id of the new stock number series.</returns>
    /// <exception cref="Qualara.Core.Contract.Api.Exceptions.BadRequestException">
    /// If the command is invalid.
    /// </exception>
    [MustUseReturnValue] Response<int> CreateStockNumberSeries(CreateStockNumberSeriesCommand command);

    /// <param name="request">Provides all parameters to get all existing stock number series.</param>
    /// <returns>All existing stock number series.</returns>
    [MustUseReturnValue] Response<IList<InventoryNumberSeries>> GetAllStockNumberSeries(
	    GetAllStockNumberSeriesRequest request);
    
    /// <param name="request">Request object holding the request parameters.</param>
    /// <returns>The stock number series with the specified identifier.</returns>
    [MustUseReturnValue] Response<GetResult<InventoryNumberSeries>> GetStockNumberSeries(
	    GetStockNumberSeriesRequest request);

    /// <summary>Checks if the identifier is unique.</summary>
    /// <param name="request">Request object holding the request parameter.</param>
    /// <remarks>A name defined by a stock organizational unit does also block names for its suborganizational units.</remarks>
    /// <returns>True if the identifier is unique.</returns>
    [MustUseReturnValue] Response<bool> IsStockNumberSeriesIdentifierUnique(
        IsStockNumberSeriesIdentifierUniqueRequest request);

    /// <summary>
    /// Changes the name of a stock number series, and transfers the relating stock number series metadata records
    /// to the new stock number series.
    /// </summary>
    /// <param name="command">A command holding the rename parameters.</param>
    [MustUseReturnValue] Response<Unit> UpdateStockNumberSeries(UpdateStockNumberSeriesCommand command);
}
