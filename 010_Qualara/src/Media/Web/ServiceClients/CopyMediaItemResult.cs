namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Result of the CopyMediaItemCommand.
/// </summary>
public class CopyMediaItemResult
{
  /// <summary>
  /// Get or set id representing the media item that has been copied.
  /// </summary>
  public int MediaItemId
  {
    // Holds the id of the copy; read it together with ResultCode, since a non-success outcome may
    // leave it at its default 0.
    get;
    set;
  }

  /// <summary>
  /// Get or set the result code indicating the outcome of the operation.
  /// </summary>
  public CopyMediaItemResultCode ResultCode
  {
    // Outcome of the copy; check this before trusting MediaItemId.
    get;
    set;
  }
}
