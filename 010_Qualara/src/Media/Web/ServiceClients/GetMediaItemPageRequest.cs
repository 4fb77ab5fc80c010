using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get a page of media items.
/// </summary>
public class GetMediaItemPageRequest : IRequest, IGetEntryPageRequestBase
{
  /// <summary>
  /// Get or set the Count for the page.
  /// </summary>
  public required int Count { get; set; }

  /// <summary>
  /// whether IncludeOverallEntryCount should be included in output.
  /// </summary>
  public bool? IncludeOverallEntryCount
  {
    // Leave null to skip computing the total.
    get;
    set;
  }

  /// <summary>
  /// Get or set the Offset for the page.
  /// </summary>
  public required int Offset { get; set; }
}
