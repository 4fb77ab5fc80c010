using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get media folder
/// </summary>
public class GetMediaFolderRequest : IRequest
{
  /// <summary>
  /// Get or set Id of the folder.
  /// </summary>
  public Optional<int> Id
  {
    // Which of Id or Name is used depends on QueryBy.
    get;
    set;
  }

  /// <summary>
  /// Get or set Name of the folder.
  /// </summary>
  public Optional<string?> Name
  {
    // Null inside Optional differs from leaving it unset.
    get;
    set;
  }

  /// <summary>
  /// Get or set how to query for the folder.
  /// </summary>
  public required QueryMediaFolderBy QueryBy { get; set; }
}
