using System;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Command to process the creation of missing thumbnail sources for media items.
/// </summary>
public class EnqueueCreateMissingMediaItemThumbnailSourcesCommand : ICommand
{
  /// <summary> Base date for processing media item records. </summary>
  public required DateTimeOffset CreatedAtFrom { get; set; }
}
