using System.IO;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Upload;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the createPdfMediaItemFromImageAndUpload operation.</summary>
public class CreatePdfMediaItemFromImageAndUploadCommand : ICommand, IMultipartUploadCommand
{
  /// <summary>
  /// The name of the original image file.
  /// </summary>
  public required string FileName
  {
    // Name of the uploaded image; the created PDF name comes back in the result.
    get;
    set;
  }

  /// <summary>
  /// Get or set the FileRepresentation.
  /// </summary>
  public required Stream FileRepresentation
  {
    // Required stream carrying the image content for the multipart upload.
    get;
    set;
  }
}
