/*
 * Paged request with the required Offset and Count and a nullable IncludeOverallEntryCount.
 * Organizational unit availability, InShadow and the created and updated date ranges are
 * Optional-wrapped filters.
 */
using System;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSearchTagPageRequest : IRequest, IGetEntryPageRequestBase
{
  public Optional<int> AvailableForOrganizationalUnitId { get; set; }
  public required int Count { get; set; }
  public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
  public bool? IncludeOverallEntryCount { get; set; }
  public Optional<bool> InShadow { get; set; }
  public required int Offset { get; set; }
  public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
}
