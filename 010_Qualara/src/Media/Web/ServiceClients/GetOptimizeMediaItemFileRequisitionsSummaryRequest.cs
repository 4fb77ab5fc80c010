using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to check which media items are still used in any requisition.
/// </summary>
public class GetOptimizeMediaItemFileRequisitionsSummaryRequest : IRequest
{
  /// <summary>
  /// The id's of the media items.
  /// </summary>
  public required IReadOnlyList<int> MediaItemIds { get; set; }
}
