using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get media folder in a particular parent folder
/// </summary>
public class GetMediaFolderInParentRequest : IRequest
{
  /// <summary>
  /// Get or set Name of the folder.
  /// </summary>
  public required string Name
  {
    // Looked up together with ParentId, so equal names under different parents are distinct.
    get;
    set;
  }

  /// <summary>
  /// Get or set ParentId of the folder
  /// </summary>
  public required int ParentId { get; set; }
}
