using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Command for the copyMediaItem operation.
/// </summary>
public class CopyMediaItemCommand : ICommandWithResult<CopyMediaItemResult>
{
  /// <summary>
  /// Get or set the Id.
  /// </summary>
  public required int MediaItemId
  {
    // Required, so a copy cannot be requested without naming the source item.
    get;
    set;
  }
}
