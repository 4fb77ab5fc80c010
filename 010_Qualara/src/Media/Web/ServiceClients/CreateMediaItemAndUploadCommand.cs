using System.Diagnostics;
using System.IO;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Upload;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the createMediaItemAndUpload operation.</summary>
[DebuggerDisplay("'{MediaItemName}' - '{FileName}' - '{MediaType}'")]
public class CreateMediaItemAndUploadCommand : ICommand, IMultipartUploadCommand
{
  /// <summary> Get or set the FileName.</summary>
  public required string FileName { get; set; }
  /// <summary> Get or set the FileRepresentation.</summary>
  public required Stream FileRepresentation { get; set; }
  /// <summary> Get or set the MediaItemName.</summary>
  public required string MediaItemName { get; set; }
  /// <summary> Get or set the MediaType.</summary>
  /// <value>
  /// enum: image,url,portrait,product,video,document
  /// </value>
  public required string MediaType { get; set; }
}
