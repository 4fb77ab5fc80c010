/*
 * Paged request with the required Offset, Count and ReservationsFilter, plus a nullable
 * IncludeOverallEntryCount flag that may stay null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetReservationsPageRequest : IRequest, IGetEntryPageRequestBase
{
  public required int Count { get; set; }
  public required ReservationsFilter Filter { get; set; }
  public bool? IncludeOverallEntryCount { get; set; }
  public required int Offset { get; set; }
}
