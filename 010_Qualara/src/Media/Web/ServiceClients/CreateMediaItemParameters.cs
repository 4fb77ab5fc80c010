using Qualara.Core.Contract.Api;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Required parameters to create a media item.
/// </summary>
public class CreateMediaItemParameters
{
  /// <summary>
  /// Get or set the folder id.
  /// </summary>
  public Optional<int> FolderId
  {
    // Optional, so an omitted folder differs from folder id 0.
    get;
    set;
  }

  /// <summary>
  /// Get or set the name of the media item.
  /// </summary>
  public string? MediaItemName
  {
    // The only nullable name among the create contracts; may be left unset here.
    get;
    set;
  }

  /// <summary>
  /// Get or set the media type.
  /// </summary>
  /// <value>
  /// enum: image,url,portrait,product,video,document, videoUrl
  /// </value>
  public required string MediaType
  {
    // Free string, not an enum; values outside the listed set are not rejected by this type.
    get;
    set;
  }

  /// <summary>
  /// Get or set the source kind.
  /// </summary>
  /// <value>
  /// enum: default,youtube,vimeo
  /// </value>
  public Optional<MediaSourceKind> SourceKind
  {
    get;
    set;
  }

  /// <summary>
  /// Get or set the Vimeo source.
  /// </summary>
  public Optional<VimeoMediaSource?> VimeoSource
  {
    // Nullable inside Optional, so omitting a source differs from sending an explicit null.
    get;
    set;
  }

  /// <summary>
  /// Get or set the YouTube source.
  /// </summary>
  public Optional<YoutubeMediaSource?> YoutubeSource
  {
    get;
    set;
  }
}
