using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to check for existence of data that references a certain media item.
/// </summary>
public class CheckMediaRelatedDataExistenceRequest : IRequest
{
  /// <summary>
  /// Entities to check. If not specified all entities will be checked.
  /// </summary>
  public Optional<MediaDataExistenceKind[]?> RelatedEntitiesToCheck
  {
    // Optional distinguishes "not sent" from an explicit null; both an unset value and a null
    // array are described as meaning every kind of related data is checked.
    get;
    set;
  }

  /// <summary>
  /// The id of the media item.
  /// </summary>
  public required int RelatedEntityId
  {
    // Required, so the command cannot be built without naming the media item whose references are
    // looked up.
    get;
    set;
  }
}
