using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Minimal paged request, with the booking operation as its only filter.
/// </summary>
public class GetAppendixPageByBookingOperationRequest : IRequest, IGetEntryPageRequestBase
{
    public required int BookingOperationId { get; set; }

    /// <summary>
    /// Specifies the amount of entries to return (page size).
    /// </summary>
    public required int Count { get; set; }

    /// <summary>
    /// Null leaves the choice of computing the total to the server.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }

    /// <summary>
    /// Specifies the offset for results, allowing pagination by skipping a specific number of entries from the beginning.
    /// </summary>
    public required int Offset { get; set; }
}
