using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the createMediaItem operation.</summary>
[DebuggerDisplay("'{MediaItemName}' - '{MediaType}'")]
public class CreateMediaItemCommand : ICommandWithResult<int>
{
  /// <summary> Get or set the FolderId.</summary>
  public Optional<int> FolderId { get; set; }
  /// <summary> Get or set the IsPublic.</summary>
  public Optional<bool> IsPublic { get; set; }
  /// <summary> Get or set the MediaItemName.</summary>
  public required string MediaItemName { get; set; }
  /// <summary> Get or set the MediaType.</summary>
  /// <value>
  /// enum: image,url,portrait,product,video,document, videoUrl
  /// </value>
  public required string MediaType { get; set; }
  /// <summary> Get or set the SourceKind.</summary>
  /// <value>
  /// enum: default,youtube,vimeo
  /// </value>
  public Optional<MediaSourceKind> SourceKind { get; set; }

  /// <summary> Get or set the VimeoSource.</summary>
  public Optional<VimeoMediaSource?> VimeoSource { get; set; }

  /// <summary> Get or set the YoutubeSource.</summary>
  public Optional<YoutubeMediaSource?> YoutubeSource { get; set; }
}
