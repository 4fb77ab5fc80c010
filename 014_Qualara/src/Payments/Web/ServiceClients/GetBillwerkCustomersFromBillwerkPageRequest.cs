using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Gets a pages of customers on an account instance side in Billwerk, optionally provides a token
/// to the next page.
/// </summary>
/// <remarks>
/// Handled by <see cref="GetBillwerkCustomersFromBillwerkPageRequestHandler"/>
/// </remarks>
public class GetBillwerkCustomersFromBillwerkPageRequest : IRequest
{
    /// <summary>
    /// If specified, then returns a set of customers relative to a next page of a previously 
    /// obtained result pagination
    /// </summary>
    public Optional<string> NextPageToken { get; set; }

    /// <summary>
    /// How many elements per page to return
    /// </summary>
    public required int PageSize { get; set; }
}

/// <summary>
/// Contains requested page of customers and optional pagination token
/// </summary>
public class GetBillwerkCustomersFromBillwerkPageResult
{
    /// <summary>
    /// The requested page of customers
    /// </summary>
    public IReadOnlyList<BillwerkCustomerInfo> Customers { get; set; } = null!;

    /// <summary>
    /// If not null, then can be used as the next element in the pagination of customers
    /// via <see cref="GetBillwerkCustomersFromBillwerkPageRequest.NextPageToken"/>
    /// </summary>
    public string? NextPageToken { get; set; }
}
