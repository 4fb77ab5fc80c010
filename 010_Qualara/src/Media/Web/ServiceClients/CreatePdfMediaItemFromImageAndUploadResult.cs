namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Result of the CreatePdfMediaItemFromImageAndUploadCommand.
/// </summary>
public class CreatePdfMediaItemFromImageAndUploadResult
{
  /// <summary>
  /// Get or set the name of the created PDF document media item.
  /// </summary>
  public string? FileName
  {
    // Nullable, for example when ResultCode reports unsupportedMediaType and no PDF is created.
    get;
    set;
  }

  /// <summary>
  /// Get or set the id of the created media item.
  /// </summary>
  public int? MediaItemId
  {
    // Nullable for the same reason; check ResultCode before using it.
    get;
    set;
  }

  /// <summary>
  /// Get or set the result code indicating the outcome of the operation.
  /// </summary>
  /// <value>
  /// enum: success, unsupportedMediaType
  /// </value>
  public CreatePdfMediaItemFromImageAndUploadResultCode ResultCode
  {
    get;
    set;
  }
}
